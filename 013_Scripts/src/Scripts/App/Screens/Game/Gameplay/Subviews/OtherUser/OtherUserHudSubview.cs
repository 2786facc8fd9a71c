/*
 * Opens the other-user top panel when the gaze model fires a trigger aimed at a player. On enable
 * it hides that panel and subscribes to the static trigger event, and on disable it unsubscribes,
 * so a disabled HUD never reacts.
 */
using UnityEngine;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using CyveVik.App.Screens.Common;
using CyveVik.App.Systems.GazeTriggering.Components;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser
{
    public class OtherUserHudSubview : BaseHudSubview
    {
        [SerializeField] private OtherUserTopSubview _otherUserTopSubview;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // The panel starts hidden on every enable and appears only after a player trigger
            // arrives.
            _otherUserTopSubview.gameObject.SetActive(false);
            GazeTriggerModel.OnWantTriggerAction += WantTriggerActionHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GazeTriggerModel.OnWantTriggerAction -= WantTriggerActionHandler;
        }

        private void WantTriggerActionHandler(IGazeTrigger gazeTrigger)
        {
            // Every other kind of gaze trigger is ignored here.
            if (gazeTrigger is PlayerTargetGazeTrigger targetGazeTrigger)
            {
                _otherUserTopSubview.Show(targetGazeTrigger.GetUserId());
            }
        }
    }
}
