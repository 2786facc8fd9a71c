/*
 * HUD subview that hides the presentation control panel on enable. While enabled, it opens the
 * panel through StartWith whenever PresentationsModule raises OnStartPresentationControl.
 */
using CyveVik.App.Screens.Common.Attributes;
using CyveVik.App.Screens.Common;

namespace CyveVik.Activities.Modules.Presentations.Subviews
{
    public class PresentationsHudSubview : BaseHudSubview
    {
        [TabInspector("Top")] [UnityEngine.SerializeField]
        private PresentationsTopSubview _presentationsTopSubview;

        protected override void OnEnable()
        {
            base.OnEnable();

            _presentationsTopSubview.gameObject.SetActive(false);
            PresentationsModule.OnStartPresentationControl += _presentationsTopSubview.StartWith;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Removing the same method group takes off the handler added in OnEnable, because
            // delegates compare equal by target and method.
            PresentationsModule.OnStartPresentationControl -= _presentationsTopSubview.StartWith;
        }
    }
}
