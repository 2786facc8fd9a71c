/*
 * A condition that holds while NavigationSystem's current room id equals the configured room. It
 * is re-checked on each room change.
 */
using UnityEngine;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class RoomCondition : BaseConditionChecker, IWithEnum
    {
        #region Fields

        [RoomEnum]
        [SerializeField] private int _roomId;

        #endregion


        /// <summary>
        /// Gives other code read-only access to the configured room id.
        /// </summary>
        public int RoomId => _roomId;


        #region Data processing

        protected override void AddHandlersImpl()
        {
            // The event carries no data, so IsConditionRespected reads the current room back from
            // NavigationSystem.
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
        

        #endregion
    }
}
