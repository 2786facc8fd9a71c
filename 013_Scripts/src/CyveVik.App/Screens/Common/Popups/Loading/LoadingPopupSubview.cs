/*
 * Shows a loading popup that polls caller-supplied progress and completion functions every frame.
 * Show resets the counters and stores the functions. Update eases the displayed percentage toward
 * the real value, and once the completion function returns true it hides the popup and runs the
 * hide callback a single time. Without functions, the popup only shows its localized text until
 * Hide is called. Key input does nothing here.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Components;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Common.Popups.Loading
{
	public class LoadingPopupSubview : BasePopupSubview
	{
		[SerializeField]
		private float _progressSmoothTime = 2;

		[SerializeField]
		private ProgressHelper _progressHelper = null;

		[SerializeField]
		private BaseTextLocalizer _textContent = null;

		[SerializeField]
		private TextMeshProUGUI _textProgress = null;

		[SerializeField]
		private List<GameObject> _toHideInMinimalMode = new List<GameObject>();

		private Func<float> _getProgressFunc;
		private Func<bool> _isCompletedFunc;
		private Action _onHide;

		private bool _isCompleted;

		private float _realProgress;
		private float _shownProgress;
		private float _progressSpeed;

		public void Show(string localizationId, Func<float> getProgressFunc, Func<bool> isCompletedFunc, Action onHide = null,
			bool minimalMode = false, float progressHelperDuration = 5f)
		{
			// Minimal mode deactivates the listed objects, and normal mode reactivates them, since
			// the same popup is reused.
			_toHideInMinimalMode.SetState(!minimalMode);
			_textProgress.text = string.Empty;

			_realProgress = 0;
			_shownProgress = 0;
			_isCompleted = false;

			_progressHelper.SetDuration(progressHelperDuration);

			_textContent.ChangeId(localizationId);
			_getProgressFunc = getProgressFunc;
			_isCompletedFunc = isCompletedFunc;
			_onHide = onHide;

			gameObject.SetActive(true);
		}

		public void Show(string localizationId, bool minimalMode = false, float progressHelperDuration = 5f)
		{
			Show(localizationId, null, null, null, minimalMode, progressHelperDuration);
		}

		public void ShowMinimal(float progressHelperDuration = 3f)
		{
			Show(string.Empty, true, progressHelperDuration);
		}

		public new void Hide()
		{
			base.Hide();
		}

		protected override void Update()
		{
			base.Update();

			UpdateProgressView();
			HideIfCompleted();
		}

		protected override void ProcessKeysInput()
		{
			// Does nothing
		}

		private void UpdateProgressView()
		{
			if (_getProgressFunc != null)
			{
				_realProgress = _getProgressFunc();
				// The speed shrinks as the gap closes, so the display eases in. With a 2 s smooth
				// time, a real value of 0.6 and a shown value of 0.2 give 0.2 per second. Taking
				// the max with zero stops the display from moving backward.
				_progressSpeed = Mathf.Max(0, (_realProgress - _shownProgress) / _progressSmoothTime);
				_shownProgress = Mathf.MoveTowards(_shownProgress, _realProgress, _progressSpeed * Time.deltaTime);
				_textProgress.text = $"{(int) (_shownProgress * 100)} %";
			}
		}

		private void HideIfCompleted()
		{
			if (!_isCompleted && _isCompletedFunc != null && _isCompletedFunc())
			{
				Hide();
				// The flag stops the hide callback from running again while the completion
				// function keeps returning true.
				_isCompleted = true;
				_onHide?.Invoke();
			}
		}
	}
}
