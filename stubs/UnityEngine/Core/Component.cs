// Stand-in for UnityEngine.Component: a part of a GameObject that finds its siblings, parents and children.
namespace UnityEngine {
  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public string tag {
      get => gameObject.tag;
      set => gameObject.tag = value;
    }

    internal override string GetName() => gameObject is null ? base.GetName() : gameObject.name;

    internal override void SetName(string value) {
      if (gameObject is null) {
        base.SetName(value);
      } else {
        gameObject.name = value;
      }
    }

    public bool CompareTag(string value) => gameObject.CompareTag(value);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(System.Type type) => gameObject.GetComponent(type);
    public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
  }
}
