/*
 * Base for presentation conditions: while its handlers are added, every presentation state update
 * re-evaluates the condition that a subclass supplies.
 */
using UnityEngine;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Modules.Presentations.Components.Conditions
{
    public abstract class BasePresentationCondition : BaseConditionChecker, IWithEnum
    {
        protected override void AddHandlersImpl()
        {
            PresentationsModule.OnPresentationStateUpdated += UpdateStateImpl;
        }

        protected override void RemoveHandlersImpl()
        {
            PresentationsModule.OnPresentationStateUpdated -= UpdateStateImpl;
        }
    }
}
