/*
 * Specializes the base spinner for the hand spin mode, with character rotation turned off.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Modules.Character.Components.My.Spin
{
    public class HandSpinner : BaseSpinner
    {
        protected override SpinMode TargetSpinMode => SpinMode.Hand;
        protected override bool     ToRotateCharacter => false;
    }
}
