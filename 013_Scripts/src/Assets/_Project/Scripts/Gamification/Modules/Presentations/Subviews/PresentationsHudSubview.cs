/*
 * Hides the presentation top bar each time the HUD is enabled and forwards start-control game ids
 * to it; unsubscribing on disable stops the static event from keeping a reference to this instance
 * and calling its subview.
 */
using CyveVik.App.Screens.Common;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Presentations.Subviews
{
    public class PresentationsHudSubview : BaseHudSubview
    {
        [SerializeField]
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
            PresentationsModule.OnStartPresentationControl -= _presentationsTopSubview.StartWith;
        }
    }
}
