/*
 * Displays one localized text answer, either as a plain button that reports its index or as a
 * toggle, chosen on each Set call. Listeners are attached once in Awake and forward to handlers
 * that Set replaces, so the same item can be reconfigured. IsOn and SetToggleState let the owner
 * read and drive the toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Misc
{
    /// <summary>
    /// Text answer item
    /// </summary>
    public class TextAnswerItem : MonoBehaviour
    {
        [SerializeField] TextMeshProLocalizer _text;
        [SerializeField] Button _button;
        [SerializeField] Toggle _toggle;

        Action<int> _buttonHandler = _ => { };
        Action _toggleHandler = () => { };

        public int Index { get; private set; }

        public bool IsOn => _toggle.isOn;

        public void Set(string answer, int index, bool isToggle, bool canToggle, Action<int> buttonHandler, Action toggleHandler)
        {
            // answer is used as a localization id, not as the displayed text.
            _text.ChangeId(answer);
            Index = index;

            _toggle.gameObject.SetActive(isToggle);
            // In toggle mode the button is disabled, so the item answers only through the toggle.
            _button.interactable = !isToggle;

            _toggle.isOn = false;
            // With canToggle false the toggle is shown but the user cannot change it.
            _toggle.interactable = canToggle;

            _buttonHandler = buttonHandler;
            _toggleHandler = toggleHandler;
        }

        public void SetToggleState(bool isOn)
        {
            // Assigning isOn raises onValueChanged when the value changes, so this also runs the
            // toggle handler.
            _toggle.isOn = isOn;
        }

        void Awake()
        {
            _button.onClick.AddListener(ButtonClickHandler);
            _toggle.onValueChanged.AddListener(ToggleValueHandler);
        }

        void ButtonClickHandler()
        {
            _buttonHandler?.Invoke(Index);
        }

        void ToggleValueHandler(bool value)
        {
            // The new value is dropped; callers can read it through IsOn.
            _toggleHandler?.Invoke();
        }
    }
}
