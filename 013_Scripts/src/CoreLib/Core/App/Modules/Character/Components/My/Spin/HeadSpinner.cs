/*
 * Spins in SpinMode.Head and turns the whole character with horizontal pointer motion when
 * allowed.
 */
using CyveVik.App.Model.InputControl.Enumerations;

namespace CyveVik.App.Modules.Character.Components.My.Spin
{
    public class HeadSpinner : BaseSpinner
    {
        protected override SpinMode TargetSpinMode => SpinMode.Head;
        protected override bool     ToRotateCharacter => true;
    }
}
