// Stand-in for UnityEngine.GameObject: components, activity in the hierarchy, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine {
  public sealed class GameObject : Object {
    private readonly List<Component> _components = new List<Component>();
    private bool _activeSelf = true;

    internal bool DontDestroy { get; set; }
    internal bool IsAsset { get; set; }
    internal IReadOnlyList<Component> Components => _components;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) {
      this.name = name;
      transform = new Transform();
      Attach(transform);
      Engine.Objects.Add(this);
    }

    public GameObject(string name, params Type[] components) : this(name) {
      foreach (Type type in components) {
        AddComponent(type);
      }
    }

    public Transform transform { get; private set; }
    public GameObject gameObject => this;
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf => _activeSelf;
    public bool activeInHierarchy => _activeSelf && !IsAsset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) {
      if (_activeSelf == value || IsDestroyed) return;
      bool was = activeInHierarchy;
      _activeSelf = value;
      if (was != activeInHierarchy) {
        Engine.ActivationChanged(this, !was);
      }
    }

    public bool CompareTag(string value) => tag == value;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type) {
      if (type == typeof(RectTransform)) {
        return ToRectTransform();
      }
      foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
        foreach (Type required in new[] { require.m_Type0, require.m_Type1 }.Where(t => t != null)) {
          if (GetComponent(required) == null) AddComponent(SerializedFields.Concrete(required));
        }
      }
      // The DisallowMultipleComponent mark is not checked here, so a second component of such a
      // type is added, unlike Unity, which refuses to add it.
      var component = (Component)Activator.CreateInstance(type, true);
      Attach(component);
      SerializedFields.Fill(component);
      Engine.Added(component);
      return component;
    }

    internal void Attach(Component component) {
      component.gameObject = this;
      _components.Add(component);
    }

    internal void Detach(Component component) => _components.Remove(component);

    private RectTransform ToRectTransform() {
      if (transform is RectTransform rect) return rect;
      rect = new RectTransform();
      rect.gameObject = this;
      rect.TakeOver(transform);
      _components[_components.IndexOf(transform)] = rect;
      transform.IsDestroyed = true;
      transform = rect;
      return rect;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(Type type) {
      if (type == typeof(RectTransform) && !(transform is RectTransform) && _components.Any(c => c is UI.Graphic)) {
        ToRectTransform();
      }
      return _components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
    }

    public bool TryGetComponent<T>(out T component) {
      component = GetComponent<T>();
      return component != null;
    }

    public T[] GetComponents<T>() => _components.Where(c => c && c is T).Cast<T>().ToArray();

    // The object's own components are searched even while it is inactive, then its (active) children.
    public T GetComponentInChildren<T>(bool includeInactive = false) =>
      GetComponents<T>().Concat(GetComponentsInChildren<T>(includeInactive)).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
      var found = new List<T>();
      Collect(this, includeInactive, found);
      return found.ToArray();
    }

    private static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
      if (!includeInactive && !go.activeInHierarchy) return;
      found.AddRange(go.GetComponents<T>());
      for (var i = 0; i < go.transform.childCount; i++) {
        Collect(go.transform.GetChild(i).gameObject, includeInactive, found);
      }
    }

    public T GetComponentInParent<T>() {
      for (Transform t = transform; t != null; t = t.parent) {
        if (t.gameObject.activeInHierarchy && t.gameObject.TryGetComponent(out T found)) return found;
      }
      return default;
    }

    /// <summary>
    /// A tag that was never defined just finds nothing here, unlike Unity, which throws for an
    /// undefined tag.
    /// </summary>
    public static GameObject FindWithTag(string tag) =>
      Engine.Objects.FirstOrDefault(go => go && go.activeInHierarchy && go.tag == tag);

  }
}
