// Stand-in for UnityEngine.EventSystems' pointer events; UnityHost.Engine.PointerDown/Drag/Up deliver them.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    /// <summary>
    /// Only pointerId and position; Unity's PointerEventData carries much more.
    /// </summary>
    public class PointerEventData
    {
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }
}
