/*
 * Condition that holds while PresentationsModule.HasCanControlPresentation returns true. It is
 * re-checked on presentation state updates and also when the player role data of the current user
 * changes.
 */
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Model.Models.Users.Data;

namespace CyveVik.Gamification.Modules.Presentations.Components.Conditions
{
    public class PresentationCanControlCondition : BasePresentationCondition
    {
        protected override bool IsConditionRespected() => PresentationsModule.HasCanControlPresentation();

        protected override void AddHandlersImpl()
        {
            // The base call keeps the presentation state subscription; without it, only role
            // changes would trigger re-checks.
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
            // Role events for other users are ignored.
            if (data.UserId == UsersModel.CurrentUserId)
            {
                UpdateStateImpl();
            }
        }
    }
}
