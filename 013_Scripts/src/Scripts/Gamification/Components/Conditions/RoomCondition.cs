/*
 * A condition that holds while the current room in NavigationSystem equals the configured room id,
 * re-evaluated on each room change.
 */
using UnityEngine;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Model.Common.EnumAttributes.Room;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Components.Conditions
{
    public class RoomCondition : BaseConditionChecker, IWithEnum
    {
        [RoomEnum]
        [SerializeField]
        private int _roomId;

        protected override void AddHandlersImpl()
        {
            // The check is cheap, so every room change triggers a re-evaluation with no filtering.
            NavigationSystem.OnRoomChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            NavigationSystem.OnRoomChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            return NavigationSystem.RoomId == _roomId;
        }

        public int RoomId => _roomId;
    }
}
