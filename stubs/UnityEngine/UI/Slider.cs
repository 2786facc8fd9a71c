// Stand-in for UnityEngine.UI.Slider: holds a value kept within minValue..maxValue and fires onValueChanged
// when it changes; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
  public class Slider : Selectable {
    [Serializable]
    public class SliderEvent : UnityEvent<float> { }

    [SerializeField] private float m_MinValue;
    [SerializeField] private float m_MaxValue = 1f;
    [SerializeField] private float m_Value;
    [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

    public SliderEvent onValueChanged => m_OnValueChanged;

    // The bounds a scene gives the slider (0..1 unless the host sets others); a change clamps the value again.
    public float minValue {
      get => m_MinValue;
      set {
        m_MinValue = value;
        Set(m_Value);
      }
    }

    public float maxValue {
      get => m_MaxValue;
      set {
        m_MaxValue = value;
        Set(m_Value);
      }
    }

    public float value {
      get => m_Value;
      set => Set(value);
    }

    private void Set(float input) {
      float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
      if (m_Value == newValue) return;
      m_Value = newValue;
      m_OnValueChanged.Invoke(newValue);
    }
  }
}
