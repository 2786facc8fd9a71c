// Stand-in for TMPro.TMP_Dropdown: holds its options and the chosen one (value) and fires onValueChanged when
// the value changes; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro {
  public class TMP_Dropdown : Selectable {
    [Serializable]
    public class OptionData {
      [SerializeField] private string m_Text;

      public OptionData() { }

      public OptionData(string text) => m_Text = text;

      public string text {
        get => m_Text;
        set => m_Text = value;
      }
    }

    [Serializable]
    public class DropdownEvent : UnityEvent<int> { }

    [SerializeField] private int m_Value;
    [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
    [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

    public List<OptionData> options => m_Options;

    public DropdownEvent onValueChanged => m_OnValueChanged;

    public int value {
      get => m_Value;
      set => SetValue(value, true);
    }

    public void SetValueWithoutNotify(int input) => SetValue(input, false);

    public void ClearOptions() {
      m_Options.Clear();
      m_Value = 0;
    }

    public void AddOptions(List<string> options) {
      foreach (string option in options) m_Options.Add(new OptionData(option));
    }

    // Shows the chosen option in the caption: nothing is shown.
    public void RefreshShownValue() { }

    private void SetValue(int input, bool sendCallback) {
      if (input == m_Value || m_Options.Count == 0) return;
      m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
      if (sendCallback) m_OnValueChanged.Invoke(m_Value);
    }
  }
}
