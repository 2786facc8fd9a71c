/*
 * Keeps a TMP dropdown in step with LocalizationModule. The options mirror the language list, the
 * selected index mirrors the current language, and a pick by the user is passed to
 * ChangeLocalization. Handlers are added in OnEnable and removed in OnDisable. Start fills the
 * options and sets the selection one frame later.
 */
using TMPro;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Modules.Localization.Components.Helpers
{
    public class LocalizationDropdownHelper : MonoBehaviour
    {
        [SerializeField] private TMP_Dropdown _dropdown;

        private void OnEnable()
        {
            AddHandlers();
        }

        private void Start()
        {
            UpdateDropdown();
            // Without notify, onValueChanged does not fire, so setting the shown value does not
            // call ChangeLocalization and save the preferences again.
            CoroutinesUtil.CallNextFrame(this, UpdateDropdownValue);
        }

        private void OnDisable()
        {
            RemoveHandlers();
        }

        private void UpdateDropdown()
        {
            _dropdown.ClearOptions();
            _dropdown.AddOptions(LocalizationModule.Localizations);
        }

        private void UpdateDropdownValue()
        {
            _dropdown.SetValueWithoutNotify(LocalizationModule.CurrentLocalizationId);
        }

        private void AddHandlers()
        {
            // The dropdown index is used as the localization id, so the option order must match
            // the module's list.
            _dropdown.onValueChanged.AddListener(LocalizationModule.ChangeLocalization);
            LocalizationModule.OnLocalizationsChanged += UpdateDropdown;
            LocalizationModule.OnLocalizationChanged += UpdateDropdownValue;
        }

        private void RemoveHandlers()
        {
            _dropdown.onValueChanged.RemoveListener(LocalizationModule.ChangeLocalization);
            LocalizationModule.OnLocalizationsChanged -= UpdateDropdown;
            LocalizationModule.OnLocalizationChanged -= UpdateDropdownValue;
        }
    }
}
