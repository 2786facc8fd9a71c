/*
 * Binds the generic activity state condition to the greeting cards activity entity; adds no
 * members.
 */
using CyveVik.Activities.Components.Conditions;
using CyveVik.Activities.Modules.GreetingCards.Entities;

namespace CyveVik.Activities.Modules.GreetingCards.Components.Conditions
{
    public class GreetingCardsActivityStateCondition : BaseActivityStateCondition<GreetingCardsActivityEntity>
    {
    }
}
