/*
 * Runs the paintball activity on top of the scoreboard activity base. Starting it disables floor
 * and player-target gaze ray triggers, lets the view rotate without a click, sets up inventory
 * item 0 and subscribes the handlers. Finishing restores the triggers and the input flag and
 * unsubscribes. Local bullet events from BulletsModel are forwarded to ChatService as hidden
 * public messages, and a local hit on another player also adds one visual score point. When a
 * received hit names the current user, a counter in that user's universal session is incremented
 * and sent.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Inventory;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Skirmish.Model;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Input;
using CyveVik.App.Systems.GazeTriggering;
using CyveVik.App.Systems.GazeTriggering.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.DebugLib;
using PrinoNo.DebugLib.Model.Enumerations;

namespace CyveVik.Activities.Modules.Skirmish.Entities
{
    public class PaintballActivityEntity : ActivityEntityWithScoreboard<PaintballSettingsData>
    {
        [SerializeField] private List<Material> _materialsShaderVariantsForPainting;

        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            Debugger.Log(_materialsShaderVariantsForPainting.Count.ToString()  ,DebugLevel.Verbose);
            GazeTriggeringSystem.DisableRayTriggers<FloorGazeTrigger>();
            GazeTriggeringSystem.DisableRayTriggers<PlayerTargetGazeTrigger>();
            InputModule.ChangeCanRotateWithoutClick(true);

            InventoryModel.InitInventoryItem(ActivityId, 0, new InventoryItemParamsData());
            // Handlers are attached only once the activity is running; RemoveHandlers must mirror
            // every subscription here, or handlers outlive the activity.
            AddHandlers();
        }

        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();
            GazeTriggeringSystem.EnableRayTriggers<FloorGazeTrigger>();
            GazeTriggeringSystem.EnableRayTriggers<PlayerTargetGazeTrigger>();
            InputModule.ChangeCanRotateWithoutClick(false);
            RemoveHandlers();
        }

        private void AddHandlers()
        {
            // Strike and obstacle events go straight to SendHiddenPublic; only other-player hits
            // pass through a local handler, which also scores.
            BulletsModel.OnWantStrike += ChatService.SendHiddenPublic;
            BulletsModel.OnWantSplashOtherPlayer += WantSplashOtherPlayerHandler;
            BulletsModel.OnWantSplashObstacle += ChatService.SendHiddenPublic;

            ChatService.DataEvents.AddHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
        }

        private void RemoveHandlers()
        {
            BulletsModel.OnWantStrike -= ChatService.SendHiddenPublic;
            BulletsModel.OnWantSplashOtherPlayer -= WantSplashOtherPlayerHandler;
            BulletsModel.OnWantSplashObstacle -= ChatService.SendHiddenPublic;

            ChatService.DataEvents.RemoveHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
        }

        private void WantSplashOtherPlayerHandler(BulletOtherPlayerVolatileData data)
        {
            ChatService.SendHiddenPublic(data);
            ScoreboardModel.AddVisualScore(ActivityId, 1);
        }

        /// <summary>
        /// Ignores hits on anyone but the current user.
        /// </summary>
        private void BulletOtherPlayerHandler(BulletOtherPlayerVolatileData data)
        {
            if (data.OtherId == UsersModel.CurrentUserId)
            {
                UpdateUniversalSession();
            }
        }

        /// <summary>
        /// The counter resets whenever the activity start id changes, so it counts hits within one
        /// run. Example: stored id A with Int 3 and a new id B gives B with Int 0, then Int 1 after
        /// the increment.
        /// </summary>
        private void UpdateUniversalSession()
        {
            var session = UsersModel.CurrentUniversalSession;
            var activityStartId = ActivitiesUtil.GetActivityStartId(ActivityId);
            if (session.Data.ActivityStartId != activityStartId)
            {
                session.Data.ActivityStartId = activityStartId;
                session.Data.Int = 0;
            }

            session.Data.Int++;
            // Sends the updated session after every hit, not only after a reset.
            CommunicationSystem.SendSessionUser(session, ActivityId);
        }
    }
}
