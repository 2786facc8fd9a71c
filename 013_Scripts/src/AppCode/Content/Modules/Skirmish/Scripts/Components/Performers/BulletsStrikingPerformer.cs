/*
 * Turns each application of the rifle item in this activity into a strike request. It builds
 * bullet start data from the rifle sight and the activity settings, then dispatches it through
 * BulletsModel.
 */
using UnityEngine;
using CyveVik.Activities.Components;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Skirmish.Model;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Libs.SerializationLib.Data.Common;

namespace CyveVik.Activities.Modules.Skirmish.Components.Performers
{
    public class BulletsStrikingPerformer : BaseActivityComponent<PaintballSettingsData>
    {
        /// <summary>
        /// Inventory item id treated as the rifle; any other item is ignored.
        /// </summary>
        private const int RifleItemId = 0;

        [SerializeField] private Transform _transformRifleSight = null;

        private void OnEnable()
        {
            InventoryModel.OnInventoryItemApplied += InventoryItemAppliedHandler;
        }

        private void OnDisable()
        {
            InventoryModel.OnInventoryItemApplied -= InventoryItemAppliedHandler;
        }

        private void InventoryItemAppliedHandler(int activityId, int itemId)
        {
            if (activityId == ActivityId && itemId == RifleItemId)
            {
                BulletsModel.DispatchWantStrike(CreateStrikeData());
            }
        }

        private BulletStrikeVolatileData CreateStrikeData()
        {
            // The velocity is the sight's unit forward vector times Settings.Speed, so a speed of
            // 20 gives a vector of length 20 along the sight. The flight start is stamped with the
            // server time, and the sender is the current user.
            return new BulletStrikeVolatileData
            {
                SenderUserId = UsersModel.CurrentUserId,
                ActivityId = ActivityId,
                StartPosition = _transformRifleSight.position,
                StartSpeed = _transformRifleSight.forward * Settings.Speed,
                StartServerTime = ServerService.GetServerTime(),
                MaxFlyDuration = Settings.MaxFlyDuration,
                FallDelay = Settings.FallDelay,
                FallMultiplier = Settings.FallMultiplier
            };
        }
    }
}
