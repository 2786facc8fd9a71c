/*
 * Holds at most one instantiated greeting card under a container, replacing it on each Set and
 * destroying it on disable. GreetingCardsModule.SaveCard calls Set to lay out a received card on
 * the canvas before a photo of it is recorded.
 */
using UnityEngine;
using CyveVik.Gamification.Modules.GreetingCards.Components.Items;
using CyveVik.Core.Components.Common;
using CyveVik.Gamification.Modules.GreetingCards.Model.Data;

namespace CyveVik.Gamification.Modules.GreetingCards.Components
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardsVisualizer : MonoBehaviour
    {
        //--------------------------------------------      
        [SerializeField] Transform _transformCardContainer = default;
        private GreetingCardItem _currentCard = default;

        //--------------------------------------------
        public void Set(int cardIndex, string firstText, string secondText)
        {
            GreetingCardItem cardPrefab = GreetingCardsModule.GetCardPrefab(cardIndex); 
            // The old instance is destroyed first so the container does not pile up cards; Unity
            // defers Destroy to the end of the frame, so the old card lingers until then.
            if (_currentCard != null)
                Destroy(_currentCard.gameObject);
            _currentCard = Instantiate(cardPrefab, _transformCardContainer);
            _currentCard.SetTexts(firstText, secondText);
        }
        //--------------------------------------------
        private void OnDisable()
        {
            if (_currentCard != null)
            {
                Destroy(_currentCard.gameObject);
                // The reference is cleared so the destroyed card is not kept across a disable.
                _currentCard = null;
            }
        }
    }
}
