// Stand-in for UnityEngine.UI.InputField: holds the text typed (the host sets it) and fires onValueChanged when
// it changes; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
  public class InputField : Selectable {
    [Serializable]
    public class OnChangeEvent : UnityEvent<string> { }

    [SerializeField] protected string m_Text = "";
    [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

    public OnChangeEvent onValueChanged => m_OnValueChanged;

    public string text {
      get => m_Text;
      set {
        value = value ?? "";
        if (m_Text == value) return;
        m_Text = value;
        m_OnValueChanged.Invoke(m_Text);
      }
    }
  }
}
