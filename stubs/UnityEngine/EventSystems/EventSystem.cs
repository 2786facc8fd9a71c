// Stand-in for UnityEngine.EventSystems.EventSystem: the selected object; the host's clicks are never over the UI
// unless it says so.
namespace UnityEngine.EventSystems {
  public class EventSystem : UIBehaviour {
    private static EventSystem _current;

    public static EventSystem current => _current ? _current : _current = new GameObject("EventSystem").AddComponent<EventSystem>();

    public GameObject currentSelectedGameObject { get; private set; }

    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

    public bool IsPointerOverGameObject() => false;

    public bool IsPointerOverGameObject(int pointerId) => false;
  }
}
