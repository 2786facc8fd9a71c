/*
 * Lets an admin edit a flipchart activity's custom settings: an optional question plus a list of
 * cards, each with text, a color and a left or right starting side. Init loads any received
 * settings into a private list of Card objects. A dropdown lists those cards by text, and picking
 * one shows editors whose change events write straight back into the selected card. Send drops
 * cards with empty text, builds a new settings object that keeps the leader role and result
 * counting from the last received copy, and uploads it, handing it to the activities model on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.App.Screens.Game.Admin.Components;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Server;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    public class FlipchartCustomViewSettings
        : BaseSettingsItem
    {
        /// <summary>
        /// Mutable working copy of one card; edits land here and only become settings data in Send.
        /// </summary>
        private class Card
        {
            public string Content { get; set;}
            public Color Color { get; set; }
            public FlipchartCard.Position Position { get; set; }  
        }

        [SerializeField] private TMP_InputField _textOptionalQuestion;
        [SerializeField] private TMP_Dropdown _dropdownListOfCards;
        [SerializeField] private Button _buttonAddNewCard;
        [SerializeField] private Button _buttonDeleteSelectedCard;
    
        [Space]
        [SerializeField] private GameObject _selectedCardEditingElements;
        [SerializeField] private TMP_InputField _textSelectedCardContent;
        [SerializeField] private ColorSelectorItem _colorSelectorItem;
        [SerializeField] private TMP_Dropdown _dropdownInitialPosition;

        /// <summary>
        /// Card bound to the editors; reset to null every time the dropdown is rebuilt.
        /// </summary>
        private Card _selectedCard;
        private List<Card> _cards = new List<Card>();

        private void Start()
        {
            _buttonAddNewCard.onClick.AddListener(OnAddCardButtonClick);
        
            _dropdownListOfCards.onValueChanged.AddListener(SelectCard);
            _buttonDeleteSelectedCard.onClick.AddListener(OnDeleteSelectedCardButtonClick);

            _textSelectedCardContent.onValueChanged.AddListener(delegate(string value)
            {
                OnSelectedCardContentChanged();
            });

            _colorSelectorItem.OnValueChanged += OnSelectedCardColorChanged;
            
            _dropdownInitialPosition.onValueChanged.AddListener(delegate (int value)
            {
                OnSelectedCardPositionChanged();
            });
        }

        public override void Init(int activityId)
        {
            base.Init(activityId);

            // Without received settings the current cards and question stay as they are, and only
            // the editors get hidden.
            if (ActivitiesSettingsModel.HasReceivedSettings(activityId))
            {
                _cards.Clear();
                var settings = ActivitiesSettingsModel.GetSettings<FlipchartCustomViewSettingsData>(activityId);

                _textOptionalQuestion.text = settings.CustomQuestionLocalizationKey;

                // The null-conditional count makes the comparison false when there is no id list,
                // so no card is added; colors and positions are read at the same index and must be
                // at least as long.
                for (var i = 0; i < settings.CardsLocalizationIds?.Count; i++)
                {
                    _cards.Add(new Card
                    {
                        Content = settings.CardsLocalizationIds[i],
                        Color = settings.CardsColorsParsed[i],
                        Position = settings.InitialPositions[i]
                    });
                }

                UpdateListOfCardDropdown();
            }

            _selectedCardEditingElements.SetActive(false);
        }

        private void OnAddCardButtonClick()
        {
            _cards.Add(new Card
            {
                Content = "New Unnamed Card",
                Color = Color.white,
                Position = FlipchartCard.Position.Left
            });

            UpdateListOfCardDropdown();

            // Sets the dropdown without notify and then calls SelectCard directly, so selection
            // runs once instead of also through the dropdown listener.
            _dropdownListOfCards.SetValueWithoutNotify(_cards.Count - 1);
            SelectCard(_cards.Count - 1);
        }

        private void OnDeleteSelectedCardButtonClick()
        {
            if (_selectedCard != null)
            {
                _cards.Remove(_selectedCard);
            
                UpdateListOfCardDropdown();

                // When the list is now empty, the editors stay hidden from the rebuild and nothing
                // is selected.
                if (_cards.Count > 0)
                {
                    _dropdownListOfCards.SetValueWithoutNotify(0);
                    SelectCard(0);
                }
            }
        }

        private void UpdateListOfCardDropdown()
        {
            // Selection is cleared because a rebuild can shift indexes; callers reselect
            // afterwards when needed.
            _selectedCardEditingElements.SetActive(false);
            _selectedCard = null;
        
            _dropdownListOfCards.ClearOptions();

            _dropdownListOfCards.AddOptions(_cards.Select(c => c.Content).ToList());
        }

        private void SelectCard(int index)
        {
            // The card is set first because assigning the editors below can raise their change
            // listeners, which write into _selectedCard.
            _selectedCard = _cards[index];
        
            _selectedCardEditingElements.SetActive(true);

            _textSelectedCardContent.text = _selectedCard.Content;
            // Option 0 stands for Left and any other option for Right, the same mapping
            // OnSelectedCardPositionChanged uses.
            _dropdownInitialPosition.value = _selectedCard.Position == FlipchartCard.Position.Left ? 0 : 1;
            _colorSelectorItem.Color = _selectedCard.Color;
        }

        private void OnSelectedCardContentChanged()
        {
            _selectedCard.Content = _textSelectedCardContent.text;
            // Renames only the matching option in place and refreshes the caption, so typing
            // doesn't rebuild the list or lose the selection.
            _dropdownListOfCards.options[_cards.IndexOf(_selectedCard)].text = _selectedCard.Content;
            _dropdownListOfCards.RefreshShownValue();
        }
        
        private void OnSelectedCardColorChanged()
        {
            _selectedCard.Color = _colorSelectorItem.Color;
        }

        private void OnSelectedCardPositionChanged()
        {
            _selectedCard.Position = _dropdownInitialPosition.value == 0 ? FlipchartCard.Position.Left : FlipchartCard.Position.Right;
        }

        protected override void Send(Action onSuccess)
        {
            // Cards whose text was cleared are dropped before saving; three cards with a blank
            // middle one send two.
            _cards = _cards.Where(c => !string.IsNullOrEmpty(c.Content)).ToList();
            UpdateListOfCardDropdown();

            var received = ActivitiesSettingsModel.HasReceivedSettings(ActivityId)
                ? ActivitiesSettingsModel.GetSettings<FlipchartCustomViewSettingsData>(ActivityId)
                : new FlipchartCustomViewSettingsData();

            // Version is one above the last received copy, and LeaderRoleId and NeedToCountResults
            // are carried over unchanged because this screen doesn't edit them.
            var data = new FlipchartCustomViewSettingsData
            {
                ActivityId = ActivityId,
                DataId = Core.Constants.DataIds.ActivitySettings,
                Version = received.Version + 1,
                LeaderRoleId = received.LeaderRoleId,
                NeedToCountResults = received.NeedToCountResults,
                CustomQuestionLocalizationKey = _textOptionalQuestion.text,
                CardsLocalizationIds = _cards.Select(c => c.Content).ToList(),
                CardsColorsParsed = _cards.Select(c => c.Color).ToList(),
                InitialPositions = _cards.Select(c => c.Position).ToList()
            };

            // Stored only, as the flipchart's results are (the chat carries no list of card positions), and held here
            ServerService.UpdateEventActivityData(SharedModel.EventId, data, () =>
            {
                ActivitiesModel.Handle(data);
                onSuccess();
            }, Debug.LogException);
        }
    }
}
