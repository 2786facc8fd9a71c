/*
 * A condition that holds while the configured inventory item of the provider's activity can be
 * applied. No change event is used. The component joins the player loop while enabled and
 * re-checks on every update.
 */
using UnityEngine;
using CyveVik.Activities.Model;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;

namespace CyveVik.Activities.Components.Conditions
{
    public class InventoryCanApplyCondition : BaseActivityCondition, IUpdateLooped
    {
        #region Fields

        [SerializeField] private int _itemId;

        #endregion



        #region IUpdateLooped

        void IUpdateLooped.ProcessUpdate()
        {
            UpdateStateImpl();
        }

        #endregion



        #region Data processing

        /// <summary>
        /// This is empty because the state is polled from ProcessUpdate instead of being driven by
        /// events.
        /// </summary>
        protected override void AddHandlersImpl()
        {
        }

        protected override void RemoveHandlersImpl()
        {
        }

        protected override bool IsConditionRespected()
        {
            return InventoryModel.GetInventoryItem(ActivityId, _itemId).CanApply;
        }

        #endregion

        
        #region MonoBehaviour

        /// <summary>
        /// Adding on enable and removing on disable keeps polling limited to active components.
        /// </summary>
        private void OnEnable()
        {
            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);
        }

        #endregion
    }
}
