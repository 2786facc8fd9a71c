/*
 * Input-affecting subview in HUD input mode that asks for no spin-mode change and ignores key
 * input.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Screens.Common
{
    public abstract class BaseHudSubview : BaseAffectsInputSubview
    {
        protected override UiInputMode UiInputMode => UiInputMode.Hud;

        protected override bool ToChangeSpinMode => false;

        protected override void ProcessKeysInput()
        {
            //don't process
        }
    }
}
