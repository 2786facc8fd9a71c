/*
 * Condition that holds while PresentationsModule.HasCanAskPresentation returns true, re-checked on
 * presentation state updates.
 */
namespace CyveVik.Gamification.Modules.Presentations.Components.Conditions
{
    public class PresentationCanAskCondition : BasePresentationCondition
    {
        protected override bool IsConditionRespected() => PresentationsModule.HasCanAskPresentation();
    }
}
