/*
 * Condition that holds when PresentationsModule.HasCanAskPresentation returns true; it is
 * re-checked on every presentation state update.
 */
using UnityEngine;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Modules.Presentations.Components.Conditions
{
    public class PresentationCanAskCondition : BasePresentationCondition
    {
        protected override bool IsConditionRespected()
        {
            return PresentationsModule.HasCanAskPresentation();
        }
    }
}
