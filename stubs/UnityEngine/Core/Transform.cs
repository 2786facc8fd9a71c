// Stand-in for UnityEngine.Transform: the hierarchy, and local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine {
  public enum Space { World, Self }

  public class Transform : Component, IEnumerable {
    private readonly List<Transform> _children = new List<Transform>();
    private Transform _parent;

    public Vector3 localPosition { get; set; } = Vector3.zero;
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    internal void TakeOver(Transform other) {
      _parent = other._parent;
      if (_parent != null) _parent._children[_parent._children.IndexOf(other)] = this;
      _children.AddRange(other._children);
      foreach (Transform child in _children) child._parent = this;
      localPosition = other.localPosition;
      localRotation = other.localRotation;
      localScale = other.localScale;
    }

    internal IReadOnlyList<Transform> Children => _children;

    public Transform parent {
      get => _parent;
      set => SetParent(value);
    }

    public Transform root => _parent is null ? this : _parent.root;
    public int childCount => _children.Count;

    public Vector3 position {
      get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
      set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
    }

    public Quaternion rotation {
      get => _parent is null ? localRotation : _parent.rotation * localRotation;
      set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }

    public Vector3 eulerAngles {
      get => rotation.eulerAngles;
      set => rotation = Quaternion.Euler(value);
    }

    public Vector3 localEulerAngles {
      get => localRotation.eulerAngles;
      set => localRotation = Quaternion.Euler(value);
    }

    public Vector3 forward {
      get => rotation * Vector3.forward;
      set => rotation = Quaternion.LookRotation(value);
    }

    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public void SetParent(Transform newParent) => SetParent(newParent, true);

    public void SetParent(Transform newParent, bool worldPositionStays) {
      if (newParent == _parent) return;
      Vector3 worldPosition = position;
      Quaternion worldRotation = rotation;
      bool wasActive = gameObject.activeInHierarchy;
      _parent?._children.Remove(this);
      _parent = newParent;
      _parent?._children.Add(this);
      // Only position and rotation are restored here, and localScale stays as it was, so under a
      // scaled parent the world scale changes; Unity also adjusts the scale so that the world
      // scale stays the same.
      if (worldPositionStays) {
        position = worldPosition;
        rotation = worldRotation;
      }
      if (wasActive != gameObject.activeInHierarchy) {
        Engine.ActivationChanged(gameObject, !wasActive);
      }
    }

    public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation) {
      position = newPosition;
      rotation = newRotation;
    }

    public Vector3 TransformPoint(Vector3 point) {
      Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
      return _parent is null ? local : _parent.TransformPoint(local);
    }

    public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

    public Vector3 InverseTransformPoint(Vector3 point) {
      Vector3 local = Quaternion.Inverse(localRotation) * ((_parent is null ? point : _parent.InverseTransformPoint(point)) - localPosition);
      return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
    }

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
      Quaternion turn = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) {
        localRotation *= turn;
      } else {
        rotation = turn * rotation;
      }
    }

    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) =>
      Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

    public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

    public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
      position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    internal void RemoveChild(Transform child) => _children.Remove(child);

    /// <summary>
    /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
    /// throws a UnityException.
    /// </summary>
    public Transform GetChild(int index) => _children[index];

    public Transform Find(string path) {
      Transform found = this;
      foreach (string part in path.Split('/')) {
        found = found._children.Find(child => child.name == part);
        if (found is null) return null;
      }
      return found;
    }

    public bool IsChildOf(Transform other) {
      for (Transform t = this; t != null; t = t._parent) {
        if (t == other) return true;
      }
      return false;
    }

    public void SetSiblingIndex(int index) {
      if (_parent is null) return;
      _parent._children.Remove(this);
      _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
    }

    public void SetAsFirstSibling() => SetSiblingIndex(0);

    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    /// <summary>
    /// This enumerates a copy of the children taken at the start, so reparenting children inside a
    /// foreach still visits each one. Unity walks the live children by index, so the same loop
    /// skips some of them.
    /// </summary>
    public IEnumerator GetEnumerator() => new List<Transform>(_children).GetEnumerator();
  }
}
