/*
 * Resets the eye mode each time this middle subview is disabled, after the base disable logic
 * runs.
 */
using CyveVik.App.Model.Eye;
using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Eye
{
    public class EyeMiddleSubview : BaseMiddleSubview
    {
        protected override void OnDisable()
        {
            base.OnDisable();

            EyeModel.ResetMode();
        }
    }
}
