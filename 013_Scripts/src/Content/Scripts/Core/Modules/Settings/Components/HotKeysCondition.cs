/*
 * Reports whether hot keys should be shown by reading SettingsModule.ShowHotKeys, and hands
 * UpdateStateImpl to OnSettingsChanged while its handlers are attached, so the condition is
 * checked again after any setting changes.
 */
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.Core.Modules.Settings.Components
{
    public class HotKeysCondition : BaseConditionChecker
    {
        protected override void AddHandlersImpl()
        {
            SettingsModule.OnSettingsChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            SettingsModule.OnSettingsChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            return SettingsModule.ShowHotKeys;
        }
    }
}
