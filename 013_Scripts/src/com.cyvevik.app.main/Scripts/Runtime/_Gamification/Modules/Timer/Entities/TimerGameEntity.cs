/*
 * A timer game entity that shows a message popup when the game starts and when it finishes
 * running. The popup uses the start or end caption from the game's server-shared TimerSettingsData
 * and is skipped when that caption is empty.
 */
using CyveVik.Core.Model.Models.EventShared;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Modules.Timer.Model.Data;

namespace CyveVik.Gamification.Modules.Timer.Entities
{
    public class TimerGameEntity : ServerSharedSettingsGameEntity<TimerSettingsData>
    {
        protected override void StartGameRunning()
        {
            base.StartGameRunning();
            ShowPopup(GetSettings().OptionalStartCaption);
        }

        protected override void FinishGameRunning()
        {
            base.FinishGameRunning();
            ShowPopup(GetSettings().OptionalEndCaption);
        }
        
        /// <summary>
        /// The settings are read at each call, so a popup shows the captions current at that
        /// moment.
        /// </summary>
        private TimerSettingsData GetSettings()
            => EventSharedModel.GetOrInitServer<TimerSettingsData>(SettingsDataId);

        private static void ShowPopup(string localizationKey)
        {
            if (string.IsNullOrEmpty(localizationKey))
                return;
            
            Message.ShowWith(localizationKey, "Cool");
        }
    }
}
