/*
 * Base for screens that take an email, a password and a show-password toggle. Each time the screen
 * is enabled it clears both fields and unchecks the toggle. The toggle switches the password field
 * between masked and plain text.
 */
using TMPro;
using UnityEngine.UI;
using PrinoNo.UILib.Utils;

namespace CyveVik.App.Screens.Launching
{
    public abstract class BaseEmailPassScreen : BaseLaunchingScreen
    {
        [UnityEngine.SerializeField] protected Toggle _toggleShowPass;
        [UnityEngine.SerializeField] protected TMP_InputField _inputFieldEmail;
        [UnityEngine.SerializeField] protected TMP_InputField _inputFieldPass;

        protected virtual void Awake()
        {
            _toggleShowPass.onValueChanged.AddListener(ShowPassHandler);
            // This is called directly so the password field starts masked before any toggle event
            // has fired.
            ShowPassHandler(false);
        }

        protected virtual void OnEnable()
        {
            _inputFieldEmail.text = string.Empty;
            _inputFieldPass.text = string.Empty;
            _toggleShowPass.isOn = false;
        }

        private void ShowPassHandler(bool value)
        {
            _inputFieldPass.contentType = value ? TMP_InputField.ContentType.Standard : TMP_InputField.ContentType.Password;
            UiUtil.SelectAfterFrames(_inputFieldPass, this, 3);
        }
    }
}
