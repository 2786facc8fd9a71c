/*
 * A condition checker that holds while the settings' ShowHotKeys flag is set. It re-evaluates its
 * state through UpdateStateImpl whenever the settings model reports a change.
 */
using CyveVik.Core.Model.Settings;
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.Core.Components.Conditions
{
    public class HotKeysCondition : BaseConditionChecker
    {
        protected override void AddHandlersImpl()
        {
            SettingsModel.OnSettingsChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            SettingsModel.OnSettingsChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            return SettingsModel.ShowHotKeys;
        }
    }
}
