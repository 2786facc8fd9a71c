/*
 * Keeps the eye middle subview visible only while EyeModel's current mode is EyeMode.Eye, checking
 * again on each mode change; the handler is attached only while this HUD subview is enabled.
 */
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Screens.Common;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Eye
{
    public class EyeHudSubview : BaseHudSubview
    {
        [UnityEngine.SerializeField] private EyeMiddleSubview _eyeMiddleSubview;

        protected override void OnEnable()
        {
            base.OnEnable();

            EyeModel.OnModeChanged += EyeModeChangedHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            EyeModel.OnModeChanged -= EyeModeChangedHandler;
        }

        private void EyeModeChangedHandler()
        {
            _eyeMiddleSubview.gameObject.ChangeStateIfNeed(EyeModel.CurrentMode == EyeMode.Eye);
        }
    }
}
