// Stand-in for Unity's UnityEngine.SocialPlatforms, written from what src/ calls (IScore.value).
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        long value { get; set; }
    }
}
