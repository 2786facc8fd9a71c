/*
 * While enabled, and only when _isMine is set, pushes SpinMode.Hand keyed by this game object onto
 * InputControlModel's spin-mode list, popping that key on disable.
 */
using CyveVik.App.Model.InputControl;
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Modules.Character.Components.Common.Features
{
    public abstract class BaseHandFeatureHolder : BaseFeatureHolder
    {
        protected virtual void OnEnable()
        {
            if (_isMine)
            {
                InputControlModel.PushToSpinModeList(gameObject, SpinMode.Hand);
            }
        }

        protected virtual void OnDisable()
        {
            if (_isMine)
            {
                InputControlModel.PopFromSpinModeList(gameObject);
            }
        }
    }
}
