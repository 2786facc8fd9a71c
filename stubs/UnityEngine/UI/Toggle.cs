// Stand-in for UnityEngine.UI.Toggle: holds isOn and fires onValueChanged when it changes; in a shown ToggleGroup,
// turning on (or being shown again while on) turns the group's other toggles off first. Nothing is drawn.
using System;
using System.Linq;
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
        if (!value && InGroup && !m_Group.AllowSwitchOff && !Others.Any(other => other.m_IsOn)) return;
        Set(value);
      }
    }

    private bool InGroup => m_Group && m_Group.isActiveAndEnabled && isActiveAndEnabled;

    // The group's other shown toggles.
    private Toggle[] Others => FindObjectsOfType<Toggle>().Where(other => other != this && other.m_Group == m_Group).ToArray();

    protected override void OnEnable() {
      base.OnEnable();
      if (m_IsOn && InGroup) TurnOthersOff();
    }

    private void Set(bool value) {
      m_IsOn = value;
      if (value && InGroup) TurnOthersOff();
      onValueChanged.Invoke(m_IsOn);
    }

    private void TurnOthersOff() {
      foreach (Toggle other in Others) {
        if (other.m_IsOn) other.Set(false);
      }
    }
  }
}
