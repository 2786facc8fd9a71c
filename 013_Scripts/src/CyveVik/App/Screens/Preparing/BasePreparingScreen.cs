/*
 * Base for preparing-app screens: the exit button and the Escape key both call QuitIfConfirm, and
 * keys are read only while InputControlModel.IsHudUiMode is true.
 */
using CyveVik.App.Apps.Preparing;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Screens.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Preparing {
	public abstract class BasePreparingScreen : BaseCyveVikScreen<PreparingApp> {
		[SerializeField] private Button _buttonExit;

		protected virtual void Awake() {
			_buttonExit.onClick.AddListener(QuitIfConfirm);
		}

		protected virtual void Update() {
			if (InputControlModel.IsHudUiMode) {
				HandleKeysInput();
			}
		}

		protected virtual void HandleKeysInput() {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				QuitIfConfirm();
			}
		}
	}
}
