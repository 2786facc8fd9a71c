/*
 * Holds one instantiated greeting card under a container transform and destroys it when the item
 * is disabled.
 */
using UnityEngine;

namespace CyveVik.Activities.Modules.GreetingCards.Components.Items
{
    public class GreetingCardsContainerItem : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformCardContainer;
        
        private GreetingCardItem _currentCard;

        /// <summary>
        /// Set does not remove an earlier card, so the item should be disabled between uses.
        /// </summary>
        public void Set(GreetingCardItem cardPrefab, string firstText, string secondText)
        {
            _currentCard = Instantiate(cardPrefab, _transformCardContainer);
            _currentCard.SetTexts(firstText, secondText);
        }

        private void OnDisable()
        {
            if (_currentCard != null)
            {
                Destroy(_currentCard.gameObject);
                _currentCard = null;
            }
        }
    }
}
