/*
 * HUD subview that registers itself as the static Instance in Awake and starts with its editing
 * popup hidden, showing it when a flipchart is shown and hiding it on hide.
 */
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Flipchart.Model;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.App.Screens.Common;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    public class FlipchartEditingHudSubview
        : BaseHudSubview
    {
        public static FlipchartEditingHudSubview Instance { get; private set; }

        [SerializeField] private FlipchartEditingPopupSubview _popupSubview;

        protected override void Awake()
        {
            base.Awake();

            Instance = this;

            _popupSubview.gameObject.SetActive(false);
        }

        public void OnFlipchartShown(int activityId, int teamRoleId, int roomId, FlipchartCard[] leftCards, FlipchartCard[] rightCards, string question, Sprite[] spritesBackground)
        {
            _popupSubview.gameObject.SetActive(true);

            // The popup is shown at once but only initialized in this callback, after the previous
            // game's results for this role, room and activity are cleared; the callback's
            // needToReset flag is passed on, and the base flipchart settings are read at that
            // moment.
            FlipchartResultsModel.ClearResultsOfPreviousGame(teamRoleId, roomId, activityId, needToReset =>
            {
                _popupSubview.Initialize(activityId, ActivitiesSettingsModel.GetSettings<FlipchartBaseSettingsData>(activityId), teamRoleId, leftCards, rightCards, question, spritesBackground, needToReset);
            });
        }

        public void OnFlipchartHide()
        {
            _popupSubview.gameObject.SetActive(false);
        }
    }
}
