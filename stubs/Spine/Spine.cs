// Stand-in for the Spine runtime (spine-csharp and spine-unity), written from what src/ calls. There is no
// skeleton asset: the placeholder skeleton has every animation that is asked for, each 1 second long unless its
// Duration is set.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            Animation animation;
            if (!animations.TryGetValue(animationName, out animation))
                animations[animationName] = animation = new Animation(animationName, 1f);
            return animation;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    // The UI skeleton component. AnimationState and SkeletonData are null until Initialize runs.
    public class SkeletonGraphic : UnityEngine.MonoBehaviour
    {
        public SkeletonData SkeletonData { get; private set; }
        public Spine.AnimationState AnimationState { get; private set; }

        public void Initialize(bool overwrite)
        {
            if (AnimationState != null && !overwrite) return;
            SkeletonData = new SkeletonData();
            AnimationState = new Spine.AnimationState(SkeletonData);
        }
    }
}
