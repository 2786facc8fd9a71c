// Stand-in for UnityEngine.UI.Button: a click is onClick's Invoke (the host invokes it); nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
  public class Button : Selectable {
    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }

    [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick => m_OnClick;
  }
}
