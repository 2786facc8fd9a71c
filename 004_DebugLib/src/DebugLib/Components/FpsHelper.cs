/*
 * Measures frames per second and writes it to a UI Text: each enable starts a coroutine that, for
 * every interval, counts the frames rendered and formats the rounded rate together with
 * Application.targetFrameRate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.DebugLib.Components
{
    [AddComponentMenu("PrinoNo/FpsHelper")]
    public class FpsHelper : MonoBehaviour
    {
        [SerializeField] private float _measurementInterval = 1f;
        [SerializeField] private Text _textFps = default;
        [SerializeField] private string _textFormat = "Fps: {0}:{1}";

        private void OnEnable()
        {
            StartCoroutine(FpsCounterCoroutine());
        }

        private IEnumerator FpsCounterCoroutine()
        {
            while (true)
            {
                var startTime = Time.time;
                var startFrameCount = Time.frameCount;
                yield return new WaitWhile(() => Time.time < startTime + _measurementInterval);

                // Frames counted are divided by the interval length, so 29 frames over 0.5 seconds
                // gives 58.
                var fps = Mathf.RoundToInt((Time.frameCount - startFrameCount) / _measurementInterval);
                _textFps.text = string.Format(_textFormat, fps, Application.targetFrameRate);
            }
        }
    }
}
