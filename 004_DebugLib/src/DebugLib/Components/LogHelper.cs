/*
 * Mirrors log messages into an on-screen Text. The static Log queues text on the currently enabled
 * instance and also writes it to the Unity console. Update then prepends the queued lines, newest
 * on top, trimmed to a line count and a character length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrinoNo.DebugLib.Components
{
    [AddComponentMenu("PrinoNo/LogHelper")]
    public class LogHelper : MonoBehaviour
    {
        [SerializeField] private int _maxLength = 300;
        [SerializeField] private int _maxLines = 5;
        [SerializeField] private Text _text = default;

        /// <summary>
        /// Set on enable and cleared on disable; while it is null, Log only reaches the console.
        /// </summary>
        private static LogHelper _instance;
        private static int _logNumber;

        private readonly List<string> _toLogList = new List<string>();

        public static void Log(string text)
        {
            if (_instance)
            {
                _instance._toLogList.Add(text);
            }

            Debug.Log(text);
        }

        private void OnEnable()
        {
            _instance = this;
        }

        private void Update()
        {
            _toLogList.ForEach(LogImpl);
            _toLogList.Clear();
        }

        private void OnDisable()
        {
            _instance = null;
        }

        private static void LogImpl(string text)
        {
            var combinedText = _logNumber++ + ": " + text + "\n" + _instance._text.text;
            var lines = combinedText.Split('\n');
            // Lines past _maxLines are dropped from the bottom before cutting to _maxLength
            // characters, so with 5 lines a sixth falls off.
            combinedText = string.Join("\n", lines, 0, Mathf.Min(lines.Length, _instance._maxLines));
            _instance._text.text = combinedText.Substring(0, Mathf.Min(_instance._maxLength, combinedText.Length));
        }
    }
}
