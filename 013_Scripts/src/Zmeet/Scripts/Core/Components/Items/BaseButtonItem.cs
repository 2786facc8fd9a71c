/*
 * Base for components tied to a UI button. The click listener is added on enable and removed on
 * disable, so HandleClick runs only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Core.Components.Items
{
    public abstract class BaseButtonItem : MonoBehaviour
    {
        [SerializeField] private Button _button;

        protected virtual void OnEnable()
        {
            _button.onClick.AddListener(ClickHandler);
        }

        protected virtual void OnDisable()
        {
            _button.onClick.RemoveListener(ClickHandler);
        }

        private void ClickHandler()
        {
            HandleClick();
        }

        protected abstract void HandleClick();
    }
}
