/*
 * Card editor where the player browses designs with Prev/Next, edits two text lines and sends the
 * card to one user. StartWith stores the recipient and activates the panel. Activation fills in
 * default texts, shows a random design and attaches listeners. Each visited design is instantiated
 * once and cached by index, stays inactive while not shown, and is destroyed when the panel is
 * disabled. Input edits are mirrored live onto the shown card, and sending reads the index and
 * texts from this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Gamification.Modules.GreetingCards.Components.Items;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Modules.Localization;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Gamification.Modules.GreetingCards.Subviews
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardsTopSubview : BaseTopSubview
    {
        [SerializeField] Transform _transformCardContainer = default;
        [SerializeField] Button _buttonBack = default, _buttonNextCard = default, _buttonPrevCard = default,_buttonSend = default;
        [SerializeField] TMP_InputField _inputFieldFirst = default, _inputFieldSecond = default;
        /// <summary>
        /// Instantiated cards keyed by design index; _cards holds the same instances so RemoveCards
        /// can destroy them.
        /// </summary>
        private readonly Dictionary<int, GreetingCardItem> _cardByIndex = new Dictionary<int, GreetingCardItem>();
        private readonly List<GreetingCardItem> _cards = new List<GreetingCardItem>();
        private int _currentCardIndex = default;
        private GreetingCardItem _currentCardItem = default;
        private int _userId = default;
        
        //--------------------------------------------
        public void StartWith(int userId)
        {
            // The recipient is stored before activation because activation runs OnEnable. If the
            // panel is already active, OnEnable does not run again and only the recipient changes.
            _userId = userId; 
            gameObject.SetActive(true);
        }
        //--------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            // Texts are set before a card is shown because ShowGreetingCard copies the input texts
            // onto it. Listeners are added last so that setting the texts here does not call
            // FirstInputHandler while no card exists.
            SetInputsTexts();
            ShowRandomCard();
            AddHandlers();
        }
        //--------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveHandlers();
            RemoveCards();
        }
        //--------------------------------------------
        private void SetInputsTexts()
        {
            string userFirstName = UsersModel.CurrentBadge.Name;
            // The second line becomes the badge name, a comma, and the localized name looked up
            // from the first cell of the parsed event data.
            string eventLocalizationName = LocalizationModule.GetLocalizationFor(ParsingUtil.ParseTsv(EventSharedModel.StartEventObject._eventLocalizationNames)[0][0]); 
            _inputFieldFirst.text = LocalizationModule.GetLocalizationFor("Greeting");
            _inputFieldSecond.text = $"{userFirstName}, {eventLocalizationName}";
        }
        //--------------------------------------------
        private void ShowRandomCard() 
        {
            // Integer Random.Range excludes the upper bound, so with 4 designs the start index is
            // 0 to 3.
            ChangeCard(Random.Range(0, GreetingCardsModule.GreetingCardsCount));
        }
        //--------------------------------------------
        private void AddHandlers() 
        {
            _buttonBack.onClick.AddListener(Hide);
            _buttonNextCard.onClick.AddListener(NextCardClickHandler);
            _buttonPrevCard.onClick.AddListener(PrevCardClickHandler);
            _inputFieldFirst.onValueChanged.AddListener(FirstInputHandler);
            _inputFieldSecond.onValueChanged.AddListener(SecondInputHandler);
            _buttonSend.onClick.AddListener(SendClickHandler);
        }
        //--------------------------------------------
        private void RemoveHandlers() 
        {
            _buttonBack.onClick.RemoveListener(Hide);
            _buttonNextCard.onClick.RemoveListener(NextCardClickHandler);
            _buttonPrevCard.onClick.RemoveListener(PrevCardClickHandler);
            _inputFieldFirst.onValueChanged.RemoveListener(FirstInputHandler);
            _inputFieldSecond.onValueChanged.RemoveListener(SecondInputHandler);
            _buttonSend.onClick.RemoveListener(SendClickHandler);
        }
        //--------------------------------------------
        private void NextCardClickHandler() => ChangeCard(_currentCardIndex + 1);
        private void PrevCardClickHandler() => ChangeCard(_currentCardIndex - 1);
        /// <summary>
        /// Keystrokes reach only the shown card; cached cards get the current texts the next time
        /// ShowGreetingCard displays them.
        /// </summary>
        private void FirstInputHandler(string text) => _currentCardItem.SetFirstText(text);
        private void SecondInputHandler(string text) => _currentCardItem.SetSecondText(text);
        //--------------------------------------------
        private void SendClickHandler() 
        {
            GreetingCardsModule.SendCard(_currentCardIndex, _inputFieldFirst.text, _inputFieldSecond.text, _userId);
            Hide();
        }
        //--------------------------------------------
        private void ChangeCard(int index)
        {
            HideCurrentCard();
            ShowGreetingCard(index);
            UpdatePrevNextButtonStates();
        }
        //--------------------------------------------
        private void HideCurrentCard()
        {
            if (_currentCardItem != null)
            {
                _currentCardItem.gameObject.SetActive(false); 
            }
        }
        //--------------------------------------------
        private void ShowGreetingCard(int index)
        {
            // A design is instantiated on its first visit only; later visits reuse and reactivate
            // the cached instance.
            if (!_cardByIndex.ContainsKey(index)) 
            {
                _cardByIndex[index] = Instantiate(GreetingCardsModule.GetCardPrefab(index), _transformCardContainer);
                _cards.Add(_cardByIndex[index]);
            }
            _currentCardIndex = index;
            _currentCardItem = _cardByIndex[index];
            _currentCardItem.SetTexts(_inputFieldFirst.text, _inputFieldSecond.text);
            _currentCardItem.gameObject.SetActive(true);
            // Scaling runs after activation, on every show.
            _currentCardItem.FitInParentByScale();
        }
        //--------------------------------------------
        private void UpdatePrevNextButtonStates()
        {
            // Example with 4 designs: index 0 enables only Next, index 3 only Prev, and indices 1
            // and 2 enable both.
            _buttonPrevCard.interactable = _currentCardIndex > 0;
            _buttonNextCard.interactable = _currentCardIndex < GreetingCardsModule.GreetingCardsCount - 1;
        }
        //--------------------------------------------
        private void RemoveCards() 
        {
            // Clearing both collections and the current reference lets the next OnEnable start
            // fresh rather than touch destroyed cards.
            _cards.ForEach(c => Destroy(c.gameObject));
            _cards.Clear();
            _cardByIndex.Clear();
            _currentCardItem = null;
        }
    }
}
