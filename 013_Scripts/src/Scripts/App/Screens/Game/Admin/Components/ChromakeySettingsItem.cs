/*
 * Edits the chromakey shader settings of one video item and converts them to and from
 * ChromakeyShaderData. Awake wires the use-chromakey toggle, subscribes every slider to its label,
 * fills the transition dropdown from the enum names and then loads defaults. The toggle resizes
 * the video row and shows or hides the detail controls. GetData reads every control into a new
 * data object, and SetData writes one back. The transition travels as the enum's int value, but
 * the dropdown is matched by option name, so values round-trip through the enum's names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CyveVik.App.Modules.World.Model.Data;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    public class ChromakeySettingsItem : MonoBehaviour
    {
        /// <summary>
        /// {0:0.00} shows two decimals in the current culture; a hue slider at 0.2 displays
        /// "Hue\n(0.20):".
        /// </summary>
        private const string formattedTextHue = "Hue\n({0:0.00}):";
        private const string formattedTextSaturation = "Satur.\n({0:0.00}):";
        private const string formattedTextValue = "Value\n({0:0.00}):";
        private const string formattedTextOffset = "Offset\n({0:0.00}):";
        private const string formattedTextScale = "Scale\n({0:0.00}):";
        private const string formattedTextLeftOffset = "Left\n({0:0.00}):";
        private const string formattedTextRightOffset = "Right\n({0:0.00}):";
        private const string formattedTextBottomOffset = "Bottom\n({0:0.00}):";
        private const string formattedTextTopOffset = "Top\n({0:0.00}):";
            
        /// <summary>
        /// These int values are what the material and ChromakeyShaderData store. Enum.GetNames
        /// lists them by value, which here is declaration order, so OutQuart is dropdown index 0
        /// and Linear is index 3.
        /// </summary>
        private enum DistanceFactorTransition
        {
            OutQuart = 3,
            OutCubic = 4,
            OutQuad = 6,
            Linear = 12,
            InQuad = 24,
            InCubic = 36,
            InQuart = 48,
        }

        [SerializeField] private float _chromakeyHeight = default;
        /// <summary>
        /// The row height used when chromakey is off; _chromakeyHeight applies when it is on.
        /// </summary>
        [SerializeField] private float _normalHeight = 256;

        [SerializeField] private Toggle _toggleUseChromakey = default;
        [SerializeField] private RectTransform _videoItem = default;
        [SerializeField] private RectTransform _scrollRectTransfrom = default;
        [SerializeField] private GameObject _disablingElementsParent = default;

        [SerializeField] private Button _buttonChromakeyTest = default;
        [SerializeField] private ColorSelectorItem _colorSelectorItem = default;
        [SerializeField] private InputField _inputFieldOffsetX = default;
        [SerializeField] private InputField _inputFieldOffsetY = default;
        [SerializeField] private InputField _inputFieldOffsetZ = default;
        
        [Header("Max Deviation")]
        [SerializeField] private Text _textHue = default;
        [SerializeField] private Slider _sliderHue = default;
        [SerializeField] private Text _textSaturation = default;
        [SerializeField] private Slider _sliderSaturation = default;
        [SerializeField] private Text _textValue = default;
        [SerializeField] private Slider _sliderValue = default;

        [Header("Distance Factor")]
        [SerializeField] private Text _textOffset = default;
        [SerializeField] private Slider _sliderOffset = default;
        [SerializeField] private Text _textScale = default;
        [SerializeField] private Slider _sliderScale = default;
        [SerializeField] private Dropdown _dropdownTransition = default;
        
        [Header("Frame")]
        [SerializeField] private Text _textLeftOffset = default;
        [SerializeField] private Slider _sliderLeftOffset = default;
        [SerializeField] private Text _textRightOffset = default;
        [SerializeField] private Slider _sliderRightOffset = default;
        [SerializeField] private Text _textBottomOffset = default;
        [SerializeField] private Slider _sliderBottomOffset = default;
        [SerializeField] private Text _textTopOffset = default;
        [SerializeField] private Slider _sliderTopOffset = default;

        [Header("Default")] [SerializeField] private Material _defaultChromakeyMaterial = default;

        private void Awake()
        {
            _toggleUseChromakey.onValueChanged.AddListener(OnToggleUseChromakeyValueChanged);
            // The listener only fires on later changes, so it is called once here to apply the
            // toggle's starting state to the layout.
            OnToggleUseChromakeyValueChanged(_toggleUseChromakey.isOn);
            // Labels are subscribed before the defaults are loaded, so slider values that change
            // during loading also update their texts.
            SubscribeAllSliders();
            // The dropdown must be filled before FillByDefaultShaderValues, which looks up the
            // material's transition by name among its options.
            InitializeDropdownTransition();
            FillByDefaultShaderValues();
        }

        private void OnDestroy()
        {
            _toggleUseChromakey.onValueChanged.RemoveListener(OnToggleUseChromakeyValueChanged);
            UnsubscribeAllSliders();
        }

        public void FillByDefaultShaderValues()
        {
            // Turning the toggle off fires its listener when it was on, collapsing the row back to
            // the normal height.
            _toggleUseChromakey.isOn = false;
            // Without a default material, only the toggle is reset and every other control keeps
            // its current value.
            if (_defaultChromakeyMaterial == null) return;

            _colorSelectorItem.Color = _defaultChromakeyMaterial.GetColor("_ColorHsv");
            // The offset fields get fixed texts rather than material values.
            _inputFieldOffsetX.text = "0";
            _inputFieldOffsetY.text = "-5.3";
            _inputFieldOffsetZ.text = "8";
            
            _sliderHue.value = _defaultChromakeyMaterial.GetFloat("_MaxDeviationFromTargetHue");
            _sliderSaturation.value = _defaultChromakeyMaterial.GetFloat("_MaxDeviationFromTargetSaturation");
            _sliderValue.value = _defaultChromakeyMaterial.GetFloat("_MaxDeviationFromTargetValue");

            _sliderOffset.value = _defaultChromakeyMaterial.GetFloat("_DistanceFactorOffset");
            _sliderScale.value = _defaultChromakeyMaterial.GetFloat("_DistanceFactorScale");
            var transitionName =
                ((DistanceFactorTransition) _defaultChromakeyMaterial.GetInt("_DistanceFactorTransition"))
                .ToString();
            // FindIndex returns -1 when no option has that name. That happens if the material's
            // int is not a defined enum value, because ToString then gives the number itself.
            var dropdownValue = _dropdownTransition.options.FindIndex(d => d.text == transitionName);
            _dropdownTransition.value = dropdownValue;

            _sliderLeftOffset.value = _defaultChromakeyMaterial.GetFloat("_FrameLeftOffset");
            _sliderRightOffset.value = _defaultChromakeyMaterial.GetFloat("_FrameRightOffset");
            _sliderBottomOffset.value = _defaultChromakeyMaterial.GetFloat("_FrameBottomOffset");
            _sliderTopOffset.value = _defaultChromakeyMaterial.GetFloat("_FrameTopOffset");

            // The assignments below replace the material's color, deviation, distance-factor and
            // frame values with fixed numbers, so of the material reads only the transition
            // survives. Color alpha defaults to 1.
            _colorSelectorItem.Color = new Color(0, 0.61f, 0);
            _sliderLeftOffset.value = 0;
            _sliderRightOffset.value = 0;
            _sliderBottomOffset.value = 0;
            _sliderTopOffset.value = 0;
            _sliderHue.value = 0.2f;
            _sliderSaturation.value = 1f;
            _sliderValue.value = 0.84f;
            _sliderOffset.value = -0.76f;
            _sliderScale.value = 15f;
        }

        /// <summary>
        /// The result is built from the controls' current state. A transition name that does not
        /// parse falls back to Linear.
        /// </summary>
        public ChromakeyShaderData GetData()
        {
            var color = _colorSelectorItem.Color;
            if (!Enum.TryParse(_dropdownTransition.options[_dropdownTransition.value].text,
                out DistanceFactorTransition distanceFactorTransition))
            {
                distanceFactorTransition = DistanceFactorTransition.Linear;
            }

            // Offsets parse with the invariant culture, and a failed parse leaves 0. For example,
            // "-5,3" fails because a comma is not allowed by NumberStyles.Float, so OffsetX
            // becomes 0.
            float.TryParse(_inputFieldOffsetX.text, NumberStyles.Float,
                CultureInfo.InvariantCulture, out var offsetX);
            float.TryParse(_inputFieldOffsetY.text, NumberStyles.Float,
                CultureInfo.InvariantCulture, out var offsetY);
            float.TryParse(_inputFieldOffsetZ.text, NumberStyles.Float,
                CultureInfo.InvariantCulture, out var offsetZ);
            
            return new ChromakeyShaderData()
            {
                UseChromakey = _toggleUseChromakey.isOn,
                ColorRed = color.r,
                ColorGreen = color.g,
                ColorBlue = color.b,
                ColorAlpha = color.a,
                OffsetX = offsetX,
                OffsetY = offsetY,
                OffsetZ = offsetZ,
                MaxDeviationHue = _sliderHue.value,
                MaxDeviationSaturation = _sliderSaturation.value,
                MaxDeviationValue = _sliderValue.value,
                DistanceFactorOffset = _sliderOffset.value,
                DistanceFactorScale = _sliderScale.value,
                DistanceFactorTransition = (int) distanceFactorTransition,
                FrameLeftOffset = _sliderLeftOffset.value,
                FrameRightOffset = _sliderRightOffset.value,
                FrameBottomOffset = _sliderBottomOffset.value,
                FrameTopOffset = _sliderTopOffset.value
            };
        }

        /// <summary>
        /// Assigning the controls fires their listeners when values change. The toggle updates the
        /// layout and the sliders update their labels.
        /// </summary>
        public void SetData(ChromakeyShaderData data)
        {
            _toggleUseChromakey.isOn = data.UseChromakey;
            _colorSelectorItem.Color =
                new Color(data.ColorRed, data.ColorGreen, data.ColorBlue, data.ColorAlpha);
            // Offsets are written with the invariant culture, so GetData parses them back to the
            // same numbers.
            _inputFieldOffsetX.text = data.OffsetX.ToString(CultureInfo.InvariantCulture);
            _inputFieldOffsetY.text = data.OffsetY.ToString(CultureInfo.InvariantCulture);
            _inputFieldOffsetZ.text = data.OffsetZ.ToString(CultureInfo.InvariantCulture);
            _sliderHue.value = data.MaxDeviationHue;
            _sliderSaturation.value = data.MaxDeviationSaturation;
            _sliderValue.value = data.MaxDeviationValue;
            _sliderOffset.value = data.DistanceFactorOffset;
            _sliderScale.value = data.DistanceFactorScale;
            SetTransitionDropdownOffset((DistanceFactorTransition) data.DistanceFactorTransition);
            _sliderLeftOffset.value = data.FrameLeftOffset;
            _sliderRightOffset.value = data.FrameRightOffset;
            _sliderBottomOffset.value = data.FrameBottomOffset;
            _sliderTopOffset.value = data.FrameTopOffset;
        }

        /// <summary>
        /// The lookup goes by name because the enum values (3 to 48) are not dropdown indices;
        /// Linear, value 12, is option 3.
        /// </summary>
        private void SetTransitionDropdownOffset(DistanceFactorTransition transition)
        {
            var transitionName = transition.ToString();
            var dropdownValue = _dropdownTransition.options.FindIndex(d => d.text == transitionName);
            _dropdownTransition.value = dropdownValue;
        }

        private void SubscribeAllSliders()
        {
            // The lambdas are not stored, so they cannot be removed one by one;
            // UnsubscribeAllSliders clears all runtime listeners on each slider instead.
            _sliderHue.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textHue, formattedTextHue, value);
            });
            _sliderSaturation.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textSaturation, formattedTextSaturation, value);
            });
            _sliderValue.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textValue, formattedTextValue, value);
            });
            _sliderOffset.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textOffset, formattedTextOffset, value);
            });
            _sliderScale.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textScale, formattedTextScale, value);
            });
            _sliderLeftOffset.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textLeftOffset, formattedTextLeftOffset, value);
            });
            _sliderRightOffset.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textRightOffset, formattedTextRightOffset, value);
            });
            _sliderBottomOffset.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textBottomOffset, formattedTextBottomOffset, value);
            });
            _sliderTopOffset.onValueChanged.AddListener(value =>
            {
                UpdateSliderText(_textTopOffset, formattedTextTopOffset, value);
            });
        }

        private void UnsubscribeAllSliders()
        {
            _sliderHue.onValueChanged.RemoveAllListeners();
            _sliderSaturation.onValueChanged.RemoveAllListeners();
            _sliderValue.onValueChanged.RemoveAllListeners();
            _sliderOffset.onValueChanged.RemoveAllListeners();
            _sliderScale.onValueChanged.RemoveAllListeners();
            _sliderLeftOffset.onValueChanged.RemoveAllListeners();
            _sliderRightOffset.onValueChanged.RemoveAllListeners();
            _sliderBottomOffset.onValueChanged.RemoveAllListeners();
            _sliderTopOffset.onValueChanged.RemoveAllListeners();
        }

        private void InitializeDropdownTransition()
        {
            var options = new List<Dropdown.OptionData>();
            foreach (var transition in Enum.GetNames(typeof(DistanceFactorTransition)))
            {
                options.Add(new Dropdown.OptionData(transition));
            }

            // Options set in the editor are dropped, so dropdown indices correspond only to the
            // enum names added next.
            _dropdownTransition.ClearOptions();
            _dropdownTransition.AddOptions(options);
        }

        private void UpdateSliderText(Text sliderText, string formattedString, float value) =>
            sliderText.text = string.Format(formattedString, value);

        private void OnToggleUseChromakeyValueChanged(bool value)
        {
            // Only the height changes, and the width is kept.
            _videoItem.sizeDelta = new Vector2(_videoItem.sizeDelta.x, value ? _chromakeyHeight : _normalHeight);
            _disablingElementsParent.SetActive(value);
            // Rebuilding immediately makes the scroll content pick up the new row height and the
            // shown or hidden controls in the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRectTransfrom);
        }
    }
}
