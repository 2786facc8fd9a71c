/*
 * A condition that holds while the current room belongs to a configured group of rooms. It is
 * re-checked on each room change.
 */
using UnityEngine;
using CyveVik.Core.Model.Rooms.Data;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class RoomsGroupCondition : BaseConditionChecker, IWithEnum
    {
        #region Fields

        [SerializeField] private RoomsGroup _roomsGroup;

        #endregion



        #region Data processing

        protected override void AddHandlersImpl()
        {
            // This is the same event RoomCondition uses, so single-room and group conditions
            // update on the same change.
            NavigationSystem.OnRoomChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            NavigationSystem.OnRoomChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            // Membership is decided by RoomsGroup.Contains against the room id read at this
            // moment.
            return _roomsGroup.Contains(NavigationSystem.RoomId);
        }

        #endregion
    }
}
