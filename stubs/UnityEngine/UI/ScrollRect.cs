// Stand-in for UnityEngine.UI.ScrollRect: holds its scroll position and, as Unity does after the frame's scripts,
// fires onValueChanged when it has moved; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  public class ScrollRect : UIBehaviour {
    [Serializable]
    public class ScrollRectEvent : UnityEvent<Vector2> { }

    public RectTransform content;
    public RectTransform viewport;
    [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
    private Vector2 _position = new Vector2(0f, 1f);
    private Vector2 _prevPosition = new Vector2(0f, 1f);

    public ScrollRectEvent onValueChanged => m_OnValueChanged;

    public Vector2 normalizedPosition {
      get => _position;
      set => _position = value;
    }

    public float verticalNormalizedPosition {
      get => _position.y;
      set => _position.y = value;
    }

    protected virtual void LateUpdate() {
      if (_position == _prevPosition) return;
      _prevPosition = _position;
      m_OnValueChanged.Invoke(_position);
    }
  }
}
