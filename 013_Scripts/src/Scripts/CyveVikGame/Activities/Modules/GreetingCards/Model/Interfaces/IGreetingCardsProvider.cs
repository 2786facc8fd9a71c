/*
 * Gives the number of greeting cards and the card prefab at a given index.
 */
using CyveVik.Activities.Modules.GreetingCards.Components.Items;

namespace CyveVik.Activities.Modules.GreetingCards.Model.Interfaces
{
    public interface IGreetingCardsProvider
    {
        int GreetingCardsCount { get; }
        GreetingCardItem GetCardPrefab(int index);
    }
}
