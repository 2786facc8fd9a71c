/*
 * Shows a yes/no popup. Show stores a callback and sets the localized, formatted text. The Yes
 * button or the Y key runs the callback and hides the popup, while No or the N key hides it
 * without running the callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.App.Screens.Common.Popups.Confirm
{
	public class ConfirmPopupSubview : BasePopupSubview
	{
		[SerializeField]
		private BaseTextLocalizer _textContent = null;

		[SerializeField]
		private Button _buttonYes = null;

		[SerializeField]
		private Button _buttonNo = null;

		private Action _onConfirmed;

		public void Show(string localizationId, Action onConfirmed, params object[] objectsForFormat)
		{
			// Each Show replaces the callback, so only the most recent caller's action can run.
			_onConfirmed = onConfirmed;
			_textContent.ChangeId(localizationId, objectsForFormat);
			gameObject.SetActive(true);
		}

		protected override void ProcessKeysInput()
		{
			base.ProcessKeysInput();

			if (Input.GetKeyDown(KeyCode.Y))
			{
				ConfirmAndHide();
			}
			else if (Input.GetKeyDown(KeyCode.N))
			{
				Hide();
			}
		}

		protected override void Awake()
		{
			_buttonYes.onClick.AddListener(ConfirmAndHide);
			_buttonNo.onClick.AddListener(Hide);
		}

		private void ConfirmAndHide()
		{
			_onConfirmed?.Invoke();
			Hide();
		}
	}
}
