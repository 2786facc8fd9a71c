/*
 * Input-affecting subview in popup input mode that asks for the spin mode to change.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Screens.Common
{
    public abstract class BasePopupSubview : BaseAffectsInputSubview
    {
        protected override UiInputMode UiInputMode => UiInputMode.Popup;

        protected override bool ToChangeSpinMode => true;
    }
}
