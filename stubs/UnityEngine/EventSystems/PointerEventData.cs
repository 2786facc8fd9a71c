// Stand-in for UnityEngine.EventSystems pointer events: what the host's clicks hand to the handlers.
namespace UnityEngine.EventSystems {
  public class BaseEventData {
    /// <summary>
    /// The event system is ignored here, whereas Unity's BaseEventData keeps it.
    /// </summary>
    public BaseEventData(EventSystem eventSystem) { }
  }

  public class PointerEventData : BaseEventData {
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

    public Vector2 position { get; set; }
    public Camera pressEventCamera { get; set; }
  }

  public interface IEventSystemHandler { }

  public interface IPointerDownHandler : IEventSystemHandler {
    void OnPointerDown(PointerEventData eventData);
  }

  public interface IPointerUpHandler : IEventSystemHandler {
    void OnPointerUp(PointerEventData eventData);
  }

  public interface IPointerExitHandler : IEventSystemHandler {
    void OnPointerExit(PointerEventData eventData);
  }

  public interface IPointerClickHandler : IEventSystemHandler {
    void OnPointerClick(PointerEventData eventData);
  }
}
