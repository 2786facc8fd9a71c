/*
 * A localized text answer that works either as a button or as a toggle. Set chooses the mode and
 * stores handlers. Button clicks report the index, and toggle changes call a parameterless
 * handler, with the state read back through IsOn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Common
{
	public class TextAnswerItem : MonoBehaviour
	{
		[SerializeField] private TextMeshProLocalizer _text = default;

		[SerializeField] private Button _button = default;

		[SerializeField] private Toggle _toggle = default;

		private Action<int> _buttonHandler = _ => {};
		private Action _toggleHandler = () => {};

		public int Index
		{
			get;
			private set;
		}

		public bool IsOn => _toggle.isOn;

		public void Set(string answer, int index, bool isToggle, bool canToggle, Action<int> buttonHandler, Action toggleHandler)
		{
			_text.ChangeId(answer);
			Index = index;
			// In toggle mode the toggle is shown and the button is disabled, and the reverse in
			// button mode.
			_toggle.gameObject.SetActive(isToggle);
			_button.interactable = !isToggle;
			// This reset runs before the new handlers are stored. A toggle that was on may
			// therefore notify the previous toggle handler.
			_toggle.isOn = false;
			_toggle.interactable = canToggle;
			_buttonHandler = buttonHandler;
			_toggleHandler = toggleHandler;
		}

		public void SetToggleState(bool isOn)
		{
			// Assigning a different value here also fires ToggleValueHandler through
			// onValueChanged.
			_toggle.isOn = isOn;
		}

		private void Awake()
		{
			_button.onClick.AddListener(ButtonClickHandler);
			_toggle.onValueChanged.AddListener(ToggleValueHandler);
		}

		private void ButtonClickHandler()
		{
			_buttonHandler?.Invoke(Index);
		}

		private void ToggleValueHandler(bool value)
		{
			// The new value is not passed on, so handlers read IsOn instead.
			_toggleHandler?.Invoke();
		}
	}
}
