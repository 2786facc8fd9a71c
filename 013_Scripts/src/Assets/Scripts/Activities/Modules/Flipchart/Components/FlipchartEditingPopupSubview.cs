/*
 * Shows the flipchart editing popup, where cards sit in a left or a right zone and the leader can
 * move them and change the background. Initialize rebuilds the cards, applies the room's stored
 * status unless a reset is asked for, and must run before anything reads the settings. A card's
 * zone is simply its transform parent. Each change the leader makes goes out through SendStatus as
 * room session data under id 0, and when results are counted it also goes to
 * FlipchartResultsModel. While the popup is enabled, every client applies the statuses it receives
 * in StatusHandler.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Flipchart.Entities;
using CyveVik.Activities.Modules.Flipchart.Model;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Rooms;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    /// <summary> The popup in which the team edits the flipchart: cards moved between the sides, the results counted </summary>
    public class FlipchartEditingPopupSubview
        : BasePopupSubview
    {
        /// <summary>
        /// Data id of the session status in the room. The read in Initialize, the filter in
        /// StatusHandler and SendStatus all use it.
        /// </summary>
        private const int StatusDataId = 0;

        [SerializeField] private TMP_Text _textQuestion;
        [SerializeField] private Image _imageBackground;
        [SerializeField] private Button _buttonNextBackground;
        [SerializeField] private Transform _transformLeftZone;
        [SerializeField] private Transform _transformRightZone;
        [SerializeField] private FlipchartCard _cardPrefab;

        /// <summary>
        /// Cards in creation order. A card's index is its identity in the status arrays, so every
        /// client must build the cards in the same order.
        /// </summary>
        private readonly List<FlipchartCard> _cards = new List<FlipchartCard>();

        private int _activityId;
        private int _teamRoleId;
        private FlipchartBaseSettingsData _settings;
        private Sprite[] _spritesBackground;
        /// <summary>
        /// A value of -1 means no background. UpdateBackground shows a null sprite for it.
        /// </summary>
        private int _backgroundSpriteIndex;

        /// <summary>
        /// Reads _settings, so it only works after Initialize.
        /// </summary>
        private bool IsLeader => UsersModel.HasCurrentPlayerRole(_settings.LeaderRoleId);

        public void Initialize(int activityId, FlipchartBaseSettingsData settings, int teamRoleId, FlipchartCard[] leftCards,
            FlipchartCard[] rightCards, string question, Sprite[] spritesBackground, bool needToReset)
        {
            _activityId = activityId;
            _settings = settings;
            _teamRoleId = teamRoleId;
            _spritesBackground = spritesBackground;
            // The background stays empty until a status sets it or the leader clicks through it.
            _backgroundSpriteIndex = -1;

            // Destroys the cards from an earlier Initialize so that opening the popup again does
            // not duplicate them.
            RemoveCards();

            var customView = settings as FlipchartCustomViewSettingsData;

            // This branch runs only when the settings are the custom-view type and list at least
            // one card id. A null list makes the comparison false.
            if (customView?.CardsLocalizationIds?.Count > 0)
            {
                // An empty custom key falls back to the question passed in. Both values are
                // localization keys.
                question = string.IsNullOrEmpty(customView.CustomQuestionLocalizationKey) ? question : customView.CustomQuestionLocalizationKey;

                for (var i = 0; i < customView.CardsLocalizationIds.Count; i++)
                {
                    // These are parallel lists indexed by i, so CardsColorsParsed and
                    // InitialPositions need at least as many entries as CardsLocalizationIds.
                    AddCard(LocalizationModule.GetLocalizationFor(customView.CardsLocalizationIds[i]), customView.CardsColorsParsed[i],
                        customView.InitialPositions[i]);
                }
            }
            else
            {
                leftCards.ToList().ForEach(card => AddCard(card.Text, card.Color, FlipchartCard.Position.Left));
                rightCards.ToList().ForEach(card => AddCard(card.Text, card.Color, FlipchartCard.Position.Right));
            }

            _textQuestion.text = LocalizationModule.GetLocalizationFor(question);

            // With needToReset the stored status is skipped and the cards keep the zones they were
            // created in.
            if (!needToReset)
            {
                ApplyStatus(RoomsModel.GetOrInitSession<FlipchartRealtimeCardsStatusData>(NavigationSystem.RoomId, StatusDataId));
            }

            // Runs after ApplyStatus, which may have changed the background index.
            UpdateBackground();
        }

        protected override void Awake()
        {
            base.Awake();

            _buttonNextBackground.onClick.AddListener(NextBackgroundClickHandler);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The handler is attached only while the popup is enabled. Statuses sent while it is
            // disabled are picked up from the session at the next Initialize.
            RoomsModel.DataEvents.AddHandler<FlipchartRealtimeCardsStatusData>(StatusHandler);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            RoomsModel.DataEvents.RemoveHandler<FlipchartRealtimeCardsStatusData>(StatusHandler);
        }

        private void AddCard(string text, Color color, FlipchartCard.Position position)
        {
            // The card is created as a child of its zone, which is how its position is recorded.
            var card = Instantiate(_cardPrefab, GetZone(position));
            card.Set(text, color);
            card.OnClicked += CardClickHandler;
            _cards.Add(card);
        }

        private void RemoveCards()
        {
            // Destroy takes effect at the end of the frame, but the list is emptied at once.
            _cards.ForEach(card => Destroy(card.gameObject));
            _cards.Clear();
        }

        private Transform GetZone(FlipchartCard.Position position)
        {
            return position == FlipchartCard.Position.Left ? _transformLeftZone : _transformRightZone;
        }

        private FlipchartCard.Position GetPosition(FlipchartCard card)
        {
            // Any parent other than the left zone counts as the right zone.
            return card.transform.parent == _transformLeftZone ? FlipchartCard.Position.Left : FlipchartCard.Position.Right;
        }

        private void CardClickHandler(FlipchartCard card)
        {
            // Clicks from players who are not the leader are ignored. Those players follow the
            // leader through StatusHandler.
            if (IsLeader)
            {
                var position = GetPosition(card) == FlipchartCard.Position.Left ? FlipchartCard.Position.Right : FlipchartCard.Position.Left;
                // Passing false keeps the card's local position values unchanged in the new zone,
                // and SendStatus then sends those values.
                card.transform.SetParent(GetZone(position), false);
                SendStatus();
            }
        }

        private void NextBackgroundClickHandler()
        {
            if (IsLeader && _spritesBackground.Length > 0)
            {
                // The index wraps around. With 3 sprites it goes from -1 to 0, 1, 2 and back to 0.
                // The Length check prevents a modulo by zero.
                _backgroundSpriteIndex = (_backgroundSpriteIndex + 1) % _spritesBackground.Length;
                UpdateBackground();
                SendStatus();
            }
        }

        private void UpdateBackground()
        {
            // Any index outside the array, including -1, clears the sprite.
            _imageBackground.sprite = _backgroundSpriteIndex >= 0 && _backgroundSpriteIndex < _spritesBackground.Length
                ? _spritesBackground[_backgroundSpriteIndex]
                : null;
        }

        private void StatusHandler(FlipchartRealtimeCardsStatusData data)
        {
            if (data.RoomId == NavigationSystem.RoomId && data.DataId == StatusDataId)
            {
                ApplyStatus(data);
                UpdateBackground();
            }
        }

        // The room's status places the cards of this run: each one in its zone and at its place there
        private void ApplyStatus(FlipchartRealtimeCardsStatusData data)
        {
            // A status from an earlier run, or one with a different card count, is ignored
            // entirely, and the background index is left unchanged too.
            if (data.ActivityStartId != FlipchartActivityEntity.GetActivityStartId(_activityId) || data.CardZonePosition.Length != _cards.Count)
                return;

            for (var i = 0; i < _cards.Count; i++)
            {
                // The integers are Position values written by the (int) cast in SendStatus.
                _cards[i].transform.SetParent(GetZone((FlipchartCard.Position) data.CardZonePosition[i]), false);
                _cards[i].transform.localPosition = new Vector3(data.CardsPositionsX[i], data.CardsPositionsY[i], 0);
            }

            // Only the index is stored here. The caller must call UpdateBackground to show it.
            _backgroundSpriteIndex = data.BackgroundSpriteIndex;
        }

        private void SendStatus()
        {
            var positionsX = _cards.Select(card => card.transform.localPosition.x).ToArray();
            var positionsY = _cards.Select(card => card.transform.localPosition.y).ToArray();
            // Takes the room's session object, fills it in place and then sends it.
            var status = RoomsModel.GetOrInitSession<FlipchartRealtimeCardsStatusData>(NavigationSystem.RoomId, StatusDataId);

            status.ActivityStartId = FlipchartActivityEntity.GetActivityStartId(_activityId);
            status.CardZonePosition = _cards.Select(card => (int) GetPosition(card)).ToArray();
            status.CardsPositionsX = positionsX;
            status.CardsPositionsY = positionsY;
            status.BackgroundSpriteIndex = _backgroundSpriteIndex;
            CommunicationSystem.SendSessionRoom(status);

            if (_settings.NeedToCountResults)
            {
                // IndexesOfUserCards is 0..n-1, so 3 cards give [0,1,2]. In CardsResults, a card
                // in the right zone counts as true.
                FlipchartResultsModel.UpdateResults(_teamRoleId, _activityId, new FlipchartResultsData
                {
                    IndexesOfUserCards = Enumerable.Range(0, _cards.Count).ToList(),
                    CardsPositionsX = positionsX.ToList(),
                    CardsPositionsY = positionsY.ToList(),
                    CardsResults = _cards.Select(card => GetPosition(card) == FlipchartCard.Position.Right).ToList(),
                    BackgroundSpriteIndex = _backgroundSpriteIndex
                });
            }
        }
    }
}
