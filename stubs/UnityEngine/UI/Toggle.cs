// Stand-in for UnityEngine.UI.Toggle: holds isOn and fires onValueChanged when it changes; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
  public class Toggle : Selectable {
    [Serializable]
    public class ToggleEvent : UnityEvent<bool> { }

    [SerializeField] private bool m_IsOn;
    public ToggleEvent onValueChanged = new ToggleEvent();

    public bool isOn {
      get => m_IsOn;
      set {
        if (m_IsOn == value) return;
        m_IsOn = value;
        onValueChanged.Invoke(m_IsOn);
      }
    }
  }
}
