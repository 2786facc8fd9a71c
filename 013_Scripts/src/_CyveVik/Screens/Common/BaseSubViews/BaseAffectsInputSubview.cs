using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Screens.Common
{
    /// <summary>
    /// A subview that takes the input while shown: it goes on the input list with its mode and
    /// processes keys while its mode is the topmost
    /// </summary>
    public abstract class BaseAffectsInputSubview : BaseSubview
    {
        [SerializeField] protected Button _buttonBackground;

        public event Action OnHide = () => { };

        protected abstract UiInputMode UiInputMode { get; }

        protected abstract bool ToChangeSpinMode { get; }

        protected override void Awake()
        {
            _buttonBackground.onClick.AddListener(Hide);
        }

        protected override void OnEnable()
        {
            InputControlModel.PushToUiList(gameObject, UiInputMode);
            if (ToChangeSpinMode) InputControlModel.PushToSpinModeList(gameObject, SpinMode.Hand);
        }

        protected override void OnDisable()
        {
            InputControlModel.PopFromUiList(gameObject);
            InputControlModel.PopFromSpinModeList(gameObject);
            OnHide.Invoke();
        }

        protected virtual void Update()
        {
            if (InputControlModel.UiInputMode == UiInputMode)
            {
                ProcessKeysInput();
                // The key that hid it reaches nothing below it in this frame
                if (!gameObject.activeSelf) Input.ResetInputAxes();
            }
        }

        protected virtual void ProcessKeysInput()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Hide();
            }
        }
    }
}
