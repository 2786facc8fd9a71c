/*
 * Static hub for greeting cards: it holds the last registered card provider and passes a user id
 * from card buttons to every listener of preparation requests.
 */
using CyveVik.Activities.Modules.GreetingCards.Model.Interfaces;
using System;

namespace CyveVik.Activities.Modules.GreetingCards.Model
{
    public static class GreetingCardsModel
    {
        public static IGreetingCardsProvider CurrentProvider { get; private set; }
        
        public static event Action<int> OnWantStartPreparing = _ => { };

        public static void Register(IGreetingCardsProvider provider)
        {
            CurrentProvider = provider;
        }
        
        public static void DispatchWantStartPreparing(int userId)
        {
            OnWantStartPreparing.Invoke(userId);
        }
    }
}
