/*
 * Condition that holds when PresentationsModule.HasCanControlPresentation returns true; besides on
 * presentation state updates, it is re-checked when the current user's player role changes.
 */
using UnityEngine;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Modules.Presentations.Components.Conditions
{
    public class PresentationCanControlCondition : BasePresentationCondition
    {
        protected override bool IsConditionRespected()
        {
            return PresentationsModule.HasCanControlPresentation();
        }

        protected override void AddHandlersImpl()
        {
            // Keeps the base subscription to presentation state updates.
            base.AddHandlersImpl();

            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleHandler);
        }

        protected override void RemoveHandlersImpl()
        {
            base.RemoveHandlersImpl();
            
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleHandler);
        }

        private void PlayerRoleHandler(PlayerRoleData data)
        {
            // Only role changes of the current user trigger a re-check.
            if (data.UserId == UsersModel.CurrentUserId)
            {
                UpdateStateImpl();
            }
        }
    }
}
