/*
 * Shows a one-button message popup whose hide callback reports whether it closed through the OK
 * button. Show sets the text and clears the flag. The button sets the flag before hiding, while
 * Return and the base close paths leave it false. OnDisable delivers the result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.App.Screens.Common.Popups.Message
{
	public class MessagePopupSubview : BasePopupSubview
	{
		[SerializeField]
		private BaseTextLocalizer _textContent = null;

		[SerializeField]
		private BaseTextLocalizer _textButton;

		[SerializeField]
		private Button _buttonOk = null;

		private Action<bool> _onHide;
		private bool _wasOkClicked;

		public void ShowIfNotEmpty(string messageId, string buttonId, Action<bool> onHide = null, params object[] forFormat)
		{
			// A null or empty message id shows nothing, and the callback is not called.
			if (!string.IsNullOrEmpty(messageId))
			{
				Show(messageId, buttonId, onHide, forFormat);
			}
		}

		public void Show(string messageId, string buttonId = "Ok", Action<bool> onHide = null, params object[] forFormat)
		{
			_textContent.ChangeId(messageId, forFormat);
			_textButton.ChangeId(buttonId);
			_onHide = onHide;
			_wasOkClicked = false;
			gameObject.SetActive(true);
		}

		protected override void ProcessKeysInput()
		{
			base.ProcessKeysInput();

			if (Input.GetKeyDown(KeyCode.Return))
			{
				Hide();
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_buttonOk.onClick.AddListener(() =>
			{
				_wasOkClicked = true;
				Hide();
			});
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Firing here covers every way the popup gets deactivated, not only the button.
			_onHide?.Invoke(_wasOkClicked);
		}
	}
}
