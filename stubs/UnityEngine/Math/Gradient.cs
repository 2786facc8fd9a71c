// Stand-in for UnityEngine.Gradient (Unity is not available outside the engine).
using System;

namespace UnityEngine {
  [Serializable]
  public class Gradient {
    /// <summary>
    /// The keys live only in these fields, whereas Unity's Gradient also has colorKeys, alphaKeys
    /// and SetKeys for changing them.
    /// </summary>
    private Color[] m_Colors = { Color.white, Color.white };
    private float[] m_ColorTimes = { 0f, 1f };
    private float[] m_Alphas = { 1f, 1f };
    private float[] m_AlphaTimes = { 0f, 1f };

    public Color Evaluate(float time) {
      time = Mathf.Clamp01(time);

      Color color = m_Colors[m_Colors.Length - 1];
      if (time <= m_ColorTimes[0]) {
        color = m_Colors[0];
      } else {
        for (int i = 1; i < m_ColorTimes.Length; i++) {
          if (time > m_ColorTimes[i]) continue;
          float span = m_ColorTimes[i] - m_ColorTimes[i - 1];
          color = Color.Lerp(m_Colors[i - 1], m_Colors[i], span > 0f ? (time - m_ColorTimes[i - 1]) / span : 1f);
          break;
        }
      }

      float alpha = m_Alphas[m_Alphas.Length - 1];
      if (time <= m_AlphaTimes[0]) {
        alpha = m_Alphas[0];
      } else {
        for (int i = 1; i < m_AlphaTimes.Length; i++) {
          if (time > m_AlphaTimes[i]) continue;
          float span = m_AlphaTimes[i] - m_AlphaTimes[i - 1];
          alpha = Mathf.Lerp(m_Alphas[i - 1], m_Alphas[i], span > 0f ? (time - m_AlphaTimes[i - 1]) / span : 1f);
          break;
        }
      }

      return new Color(color.r, color.g, color.b, alpha);
    }
  }
}
