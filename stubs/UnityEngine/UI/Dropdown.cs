// Stand-in for UnityEngine.UI.Dropdown: holds its options and the chosen one (value); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
  public class Dropdown : Selectable {
    [Serializable]
    public class OptionData {
      [SerializeField] private string m_Text;

      public OptionData() { }

      public OptionData(string text) => m_Text = text;

      public string text => m_Text;
    }

    [SerializeField] private int m_Value;
    [SerializeField] private List<OptionData> m_Options = new List<OptionData>();

    public List<OptionData> options => m_Options;

    public int value {
      get => m_Value;
      // Unity then fires onValueChanged and refreshes the caption; this stub only stores the
      // clamped value.
      set {
        if (value == m_Value || m_Options.Count == 0) return;
        m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
      }
    }

    public void ClearOptions() {
      m_Options.Clear();
      m_Value = 0;
    }

    public void AddOptions(List<OptionData> options) => m_Options.AddRange(options);
  }
}
