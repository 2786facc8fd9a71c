// Stand-in for TMPro.TMP_InputField: holds the text typed (the host sets it) and fires onValueChanged when it
// changes; the content type only changes how Unity shows the text; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro {
  public class TMP_InputField : Selectable {
    public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

    [Serializable]
    public class OnChangeEvent : UnityEvent<string> { }

    [SerializeField] protected string m_Text = "";
    [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

    [field: SerializeField] public ContentType contentType { get; set; }

    public OnChangeEvent onValueChanged => m_OnValueChanged;

    public string text {
      get => m_Text;
      set {
        // Kept as given; TMPro validates and limits it.
        value = value ?? "";
        if (m_Text == value) return;
        m_Text = value;
        m_OnValueChanged.Invoke(m_Text);
      }
    }
  }
}
