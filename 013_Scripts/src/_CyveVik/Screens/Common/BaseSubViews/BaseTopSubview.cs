/*
 * Input-affecting subview in top input mode that asks for the spin mode to change.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Screens.Common
{
    public abstract class BaseTopSubview : BaseAffectsInputSubview
    {
        protected override UiInputMode UiInputMode => UiInputMode.Top;

        protected override bool ToChangeSpinMode => true;
    }
}
