/*
 * A condition that holds while SlotsModel reports slots available for the configured slots id. It
 * is re-checked on each available-slots change event.
 */
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.EnumAttributes;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class ActivitiesSlotsCondition : BaseConditionChecker, IWithEnum
    {
        #region Fields

        [ActivitiesSlotsEnum]
        [SerializeField] private int _slotsId;

        #endregion



        #region Data processing

        protected override void AddHandlersImpl()
        {
            // The event carries no id, so any slots change re-checks this condition, whichever
            // slots changed.
            SlotsModel.OnAvailableSlotsChanged += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            SlotsModel.OnAvailableSlotsChanged -= UpdateStateImpl;
        }

        protected override bool IsConditionRespected()
        {
            return SlotsModel.AreSlotsAvailable(_slotsId);
        }

        #endregion
    }
}
