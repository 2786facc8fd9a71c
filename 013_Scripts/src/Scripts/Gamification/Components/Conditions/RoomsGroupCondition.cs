/*
 * A condition that holds while the current room in NavigationSystem belongs to the configured
 * rooms group, re-evaluated on each room change.
 */
using UnityEngine;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Model.Common.Data.Room;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Components.Conditions
{
    public class RoomsGroupCondition : BaseConditionChecker, IWithEnum
    {
        [SerializeField]
        private RoomsGroup _roomsGroup;

        protected override void AddHandlersImpl()
        {
            NavigationSystem.OnRoomChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            NavigationSystem.OnRoomChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            // Any room id that the group contains counts as a match.
            return _roomsGroup.Contains(NavigationSystem.RoomId);
        }
    }
}
