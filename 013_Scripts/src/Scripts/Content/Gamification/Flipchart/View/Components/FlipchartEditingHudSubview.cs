/*
 * HUD singleton that shows and hides the flipchart editing popup. On show, it opens the popup at
 * once, then asks FlipchartResultsModel whether the role's stored results come from an earlier
 * run, resetting the room's card state if so. When that answer arrives, it initializes the popup
 * with the game's base settings and the reset flag.
 */
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Modules.Flipchart.Model;
using CyveVik.Gamification.Modules.Flipchart.Model.Data;
using UnityEngine;


namespace CyveVik.Gamification.Modules.Flipchart.Components
{
    public class FlipchartEditingHudSubview : BaseHudSubview
    {
        [SerializeField] private FlipchartEditingPopupSubview _popupSubview;
        
        public static FlipchartEditingHudSubview Instance { get; private set; }
        
        protected override void Awake()
        {
            base.Awake();
            // The most recent Awake wins. FlipchartEditingActivator reaches the HUD only through
            // this property.
            Instance = this;
            // The popup starts hidden until a flipchart is shown.
            _popupSubview.gameObject.SetActive(false);
        }

        public void OnFlipchartShown(int gameId, int teamRoleId, int roomId, FlipchartCard[] leftCards, FlipchartCard[] rightCards, string question, Sprite[] spritesBackground)
        {
            _popupSubview.gameObject.SetActive(true);
            int dataId = GamesSettingsModel.GetSettingsDataId(gameId);
            FlipchartResultsModel.ClearResultsOfPreviousGame(teamRoleId, roomId, gameId,
                needToReset =>
                {
                    // This runs in the results callback, so the popup is visible before it is
                    // initialized. The settings are read when the callback runs.
                    _popupSubview.Initialize(
                        gameId,
                        EventSharedModel.GetOrInitServer<FlipchartBaseSettingsData>(dataId),
                        teamRoleId, leftCards, rightCards, question, spritesBackground, needToReset);
                });
           
        }

        public void OnFlipchartHide()
        {
            _popupSubview.gameObject.SetActive(false);
        }
        
       
    }
}
