/*
 * Plays a custom action animation on the local character when the rifle is applied in this
 * activity. Once the rifle can be applied again, a later update returns the character to no
 * action.
 */
using UnityEngine;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using CyveVik.Activities.Components;
using CyveVik.Activities.Model;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Model.Enumerations;

namespace CyveVik.Activities.Modules.Skirmish.Components.Performers
{
    public class StrikeAnimationPerformer : BaseActivityComponent, IUpdateLooped
    {
        private const int RifleItemId = 0;

        private bool _wasAnimationStarted = false;

        /// <summary>
        /// Called through PlayerLoopModule while enabled; the flag makes the reset happen once per
        /// strike, not on every call while the rifle is ready.
        /// </summary>
        void IUpdateLooped.ProcessUpdate()
        {
            if (InventoryModel.GetInventoryItem(ActivityId, RifleItemId).CanApply && _wasAnimationStarted)
            {
                CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.None);
                _wasAnimationStarted = false;
            }
        }

        private void OnEnable()
        {
            PlayerLoopModule.Add(this);

            InventoryModel.OnInventoryItemApplied += InventoryItemAppliedHandler;
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);

            InventoryModel.OnInventoryItemApplied -= InventoryItemAppliedHandler;
        }

        private void InventoryItemAppliedHandler(int activityId, int itemId)
        {
            if (activityId == ActivityId && itemId == RifleItemId)
            {
                // With no local character, the animation call is skipped, but the flag is still
                // set.
                CharacterModule.GetMyLocalCharacter()?.CharacterActionState(CharacterActionState.Custom0);
                _wasAnimationStarted = true;
            }
        }
    }
}
