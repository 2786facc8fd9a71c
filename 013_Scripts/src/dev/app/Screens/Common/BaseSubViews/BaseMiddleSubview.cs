/*
 * Input-affecting subview in middle input mode that asks for no spin-mode change.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Screens.Common
{
    public abstract class BaseMiddleSubview : BaseAffectsInputSubview
    {
        protected override UiInputMode UiInputMode => UiInputMode.Middle;

        protected override bool ToChangeSpinMode => false;
    }
}
