// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, pointer event data, raycast results and the
// pointer handler interfaces), written from what src/ calls. The stand-in sends no pointer events by itself:
// a host (example, test) calls the handler methods, e.g. OnPointerDown(new PointerEventData(EventSystem.current)
// { position = ... }), as the engine's input module would.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The first enabled EventSystem, as in Unity; null when the scene has none.
        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }

        protected virtual void OnDisable() { systems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
