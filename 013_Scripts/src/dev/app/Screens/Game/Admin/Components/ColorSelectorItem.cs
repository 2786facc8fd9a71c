/*
 * Edits an RGBA color with four sliders. Each slider has a label that shows its value to two
 * decimals, and an Image previews the result. A slider handler writes its channel into
 * _currentColor, refreshes its label and the preview, and raises OnValueChanged. Setting Color
 * stores the whole value and pushes each channel into its slider, whose change event then does
 * that same work. Listeners are attached in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    public class ColorSelectorItem : MonoBehaviour
    {
        [SerializeField] private Image _result;

        [SerializeField] private Slider _sliderRed;
        [SerializeField] private Text _textRed;
        [SerializeField] private Slider _sliderGreen;
        [SerializeField] private Text _textGreen;
        [SerializeField] private Slider _sliderBlue;
        [SerializeField] private Text _textBlue;
        [SerializeField] private Slider _sliderAlpha;
        [SerializeField] private Text _textAlpha;

        /// <summary>
        /// It starts with an empty handler, so no subscriber is needed to raise it. It fires on
        /// user drags and on Color assignments alike, once for each slider whose value actually
        /// changes.
        /// </summary>
        public event Action OnValueChanged = () => { };

        private readonly Color defaultColor = Color.white;

        private Color _currentColor;

        private void Awake()
        {
            _sliderRed.onValueChanged.AddListener(OnRedValueChanged);
            _sliderGreen.onValueChanged.AddListener(OnGreenValueChanged);
            _sliderBlue.onValueChanged.AddListener(OnBlueValueChanged);
            _sliderAlpha.onValueChanged.AddListener(OnAlphaValueChanged);

            // This runs after the listeners are attached so the slider events can fill the labels.
            // A slider that already holds the target value raises no event, so its label is not
            // refreshed by this call.
            Color = defaultColor;
        }

        private void OnDestroy()
        {
            _sliderRed.onValueChanged.RemoveListener(OnRedValueChanged);
            _sliderGreen.onValueChanged.RemoveListener(OnGreenValueChanged);
            _sliderBlue.onValueChanged.RemoveListener(OnBlueValueChanged);
            _sliderAlpha.onValueChanged.RemoveListener(OnAlphaValueChanged);
        }

        private void OnRedValueChanged(float newValue)
        {
            _currentColor.r = newValue;
            _textRed.text = newValue.ToString("0.00");
            UpdateColorView();
            OnValueChanged?.Invoke();
        }

        private void OnGreenValueChanged(float newValue)
        {
            _currentColor.g = newValue;
            _textGreen.text = newValue.ToString("0.00");
            UpdateColorView();
            OnValueChanged?.Invoke();
        }

        private void OnBlueValueChanged(float newValue)
        {
            _currentColor.b = newValue;
            _textBlue.text = newValue.ToString("0.00");
            UpdateColorView();
            OnValueChanged?.Invoke();
        }

        private void OnAlphaValueChanged(float newValue)
        {
            _currentColor.a = newValue;
            _textAlpha.text = newValue.ToString("0.00");
            UpdateColorView();
            OnValueChanged?.Invoke();
        }

        public Color Color
        {
            get => _currentColor;
            set
            {
                // _currentColor is assigned before the sliders so the preview and OnValueChanged
                // listeners see the full new color while the four slider events fire one after
                // another.
                _currentColor = value;
                _sliderRed  .value = _currentColor.r;
                _sliderGreen.value = _currentColor.g;
                _sliderBlue .value = _currentColor.b;
                _sliderAlpha.value = _currentColor.a;
            }
        }

        private void UpdateColorView()
        {
            _result.color = _currentColor;
        }
    }
}
