// Stand-in for UnityEngine.UI.Toggle: holds isOn and fires onValueChanged when it changes; in a shown ToggleGroup,
// turning on turns the group's other toggles off first. Nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
  public class Toggle : Selectable {
    [Serializable]
    public class ToggleEvent : UnityEvent<bool> { }

    [SerializeField] private bool m_IsOn;
    [SerializeField] private ToggleGroup m_Group;
    public ToggleEvent onValueChanged = new ToggleEvent();

    public bool isOn {
      get => m_IsOn;
      set {
        if (m_IsOn == value) return;
        if (!value && InGroup && !m_Group.AllowSwitchOff) return;
        Set(value);
      }
    }

    private bool InGroup => m_Group && m_Group.isActiveAndEnabled && isActiveAndEnabled;

    private void Set(bool value) {
      m_IsOn = value;
      if (value && InGroup) {
        foreach (Toggle other in FindObjectsOfType<Toggle>()) {
          if (other != this && other.m_IsOn && other.m_Group == m_Group) other.Set(false);
        }
      }
      onValueChanged.Invoke(m_IsOn);
    }
  }
}
