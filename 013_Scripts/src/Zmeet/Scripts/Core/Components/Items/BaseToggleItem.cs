/*
 * Base for components tied to a UI toggle. The value-changed listener exists only between enable
 * and disable, and each new toggle value is passed to HandleValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Core.Components.Items
{
    public abstract class BaseToggleItem : MonoBehaviour
    {
        [SerializeField] private Toggle _toggle;

        protected virtual void OnEnable()
        {
            _toggle.onValueChanged.AddListener(ValueChangedHandler);
        }

        protected virtual void OnDisable()
        {
            _toggle.onValueChanged.RemoveListener(ValueChangedHandler);
        }

        private void ValueChangedHandler(bool value)
        {
            HandleValueChanged(value);
        }
        
        protected abstract void HandleValueChanged(bool value);
    }
}
