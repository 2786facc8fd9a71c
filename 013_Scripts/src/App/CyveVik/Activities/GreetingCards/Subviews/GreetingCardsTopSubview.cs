/*
 * Panel for writing a greeting card to another user. StartWith stores the recipient and shows the
 * panel. Enabling fills the inputs with a localized greeting and the current user's badge name,
 * shows a random card and hooks up the controls; disabling unhooks them and destroys every card
 * built. Cards are built lazily per index from the registered provider and cached, with only the
 * current one active. Typing updates the visible card, and sending posts the index and texts as
 * hidden private chat data, then hides the panel.
 */
using System.Collections.Generic;
using CyveVik.Activities.Modules.GreetingCards.Components.Items;
using CyveVik.Activities.Modules.GreetingCards.Model;
using CyveVik.Activities.Modules.GreetingCards.Model.Data;
using CyveVik.Activities.Modules.GreetingCards.Model.Interfaces;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Services.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.GreetingCards.Subviews
{
    public class GreetingCardsTopSubview : BaseTopSubview
    {
        [SerializeField]
        private Transform _transformCardContainer;
        [SerializeField]
        private Button _buttonBack;
        [SerializeField]
        private Button _buttonNextCard;
        [SerializeField]
        private Button _buttonPrevCard;
        [SerializeField]
        private Button _buttonSend;
        [SerializeField]
        private TMPro.TMP_InputField _inputFieldFirst;
        [SerializeField]
        private TMPro.TMP_InputField _inputFieldSecond;

        /// <summary>
        /// _cardByIndex finds a built card by index; _cards keeps every built card for destruction
        /// in RemoveCards.
        /// </summary>
        private readonly Dictionary<int, GreetingCardItem> _cardByIndex = new Dictionary<int, GreetingCardItem>();
        private readonly List<GreetingCardItem> _cards = new List<GreetingCardItem>();

        /// <summary>
        /// Stays within 0 to count minus 1, because the prev and next buttons are disabled at the
        /// ends.
        /// </summary>
        private int _currentCardIndex;
        private GreetingCardItem _currentCardItem;
        private int _userId;

        /// <summary>
        /// Read on every use, so it reflects whichever provider registered last; one must be
        /// registered before the panel is enabled.
        /// </summary>
        private static IGreetingCardsProvider CardsProvider => GreetingCardsModel.CurrentProvider;

        /// <summary>
        /// The recipient is stored before activation, and SendCard reads it later. If the panel is
        /// already active, OnEnable does not run again.
        /// </summary>
        public void StartWith(int userId)
        {
            _userId = userId;
            gameObject.SetActive(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Inputs are filled before the first card is shown, because ShowGreetingCard copies
            // their texts onto the card.
            SetInputsTexts();
            ShowRandomCard();
            // Handlers are added last: setting the input texts fires onValueChanged, and the input
            // handlers would otherwise hit a null current card.
            AddHandlers();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            RemoveHandlers();
            // Cards are destroyed on disable, so the next opening builds them again.
            RemoveCards();
        }

        private void SetInputsTexts()
        {
            var assignedUserName = UsersModel.CurrentBadge.Name;
            _inputFieldFirst.text = LocalizationModule.GetLocalizationFor("Greeting");
            // A null badge name becomes an empty second line.
            _inputFieldSecond.text = assignedUserName != null ? assignedUserName : "";
        }

        private void ShowRandomCard()
        {
            // The integer Random.Range excludes its upper bound, so with 5 cards this picks an
            // index from 0 to 4.
            ChangeCard(Random.Range(0, CardsProvider.GreetingCardsCount));
        }

        private void AddHandlers()
        {
            _buttonBack.onClick.AddListener(Hide);
            _buttonNextCard.onClick.AddListener(NextCardClickHandler);
            _buttonPrevCard.onClick.AddListener(PrevCardClickHandler);
            _inputFieldFirst.onValueChanged.AddListener(FirstInputHandler);
            _inputFieldSecond.onValueChanged.AddListener(SecondInputHandler);
            _buttonSend.onClick.AddListener(SendClickHandler);
        }

        private void RemoveHandlers()
        {
            _buttonBack.onClick.RemoveListener(Hide);
            _buttonNextCard.onClick.RemoveListener(NextCardClickHandler);
            _buttonPrevCard.onClick.RemoveListener(PrevCardClickHandler);
            _inputFieldFirst.onValueChanged.RemoveListener(FirstInputHandler);
            _inputFieldSecond.onValueChanged.RemoveListener(SecondInputHandler);
            _buttonSend.onClick.RemoveListener(SendClickHandler);
        }

        private void NextCardClickHandler()
        {
            ChangeCard(_currentCardIndex + 1);
        }

        private void PrevCardClickHandler()
        {
            ChangeCard(_currentCardIndex - 1);
        }

        private void FirstInputHandler(string text)
        {
            _currentCardItem.SetFirstText(text);
        }

        private void SecondInputHandler(string text)
        {
            _currentCardItem.SetSecondText(text);
        }

        private void SendClickHandler()
        {
            SendCard();
            Hide();
        }

        private void ChangeCard(int index)
        {
            // The old card is deactivated first; if the index is unchanged, the same card is
            // simply shown again.
            HideCurrentCard();
            ShowGreetingCard(index);
            UpdatePrevNextButtonStates();
        }

        private void HideCurrentCard()
        {
            if (_currentCardItem != null)
                _currentCardItem.gameObject.SetActive(false);
        }

        private void ShowGreetingCard(int index)
        {
            // Each index is instantiated once and reused. Texts are set again on every show,
            // because typing updates only the card that is visible.
            if (!_cardByIndex.ContainsKey(index))
            {
                _cardByIndex[index] = Instantiate(CardsProvider.GetCardPrefab(index), _transformCardContainer);
                _cards.Add(_cardByIndex[index]);
            }

            _currentCardIndex = index;
            _currentCardItem = _cardByIndex[index];
            _currentCardItem.SetTexts(_inputFieldFirst.text, _inputFieldSecond.text);
            _currentCardItem.gameObject.SetActive(true);

            _currentCardItem.FitInParentByScale();
        }

        private void UpdatePrevNextButtonStates()
        {
            // Example: with 3 cards at index 2, Prev is enabled and Next is disabled.
            _buttonPrevCard.interactable = _currentCardIndex > 0;
            _buttonNextCard.interactable = _currentCardIndex < CardsProvider.GreetingCardsCount - 1;
        }

        private void RemoveCards()
        {
            _cards.ForEach(c => Destroy(c.gameObject));
            _cards.Clear();
            _cardByIndex.Clear();
            // Cleared so that the next opening starts without a current card to hide.
            _currentCardItem = null;
        }

        private void SendCard()
        {
            // The texts come from the input fields, which the visible card mirrors.
            SendCardByChatTo(_userId, _currentCardIndex, _inputFieldFirst.text, _inputFieldSecond.text);
            Message.Show("GreetingCardSent");
        }
        
        private static void SendCardByChatTo(int userId, int cardIndex, string firstText, string secondText)
        {
            var data = new GreetingCardData
            {
                CardIndex = cardIndex,
                FirstText = firstText,
                SecondText = secondText,
                SenderName = UsersModel.CurrentBadge.Name
            };
            // On the receiving side, GreetingCardsActivityEntity handles this data type while its
            // activity is running.
            ChatService.SendHiddenPrivate(userId, data);
        }
    }
}
