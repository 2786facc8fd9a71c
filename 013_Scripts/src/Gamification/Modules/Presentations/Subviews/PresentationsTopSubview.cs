/*
 * Presenter view for one presentation game. StartWith must be called first: it loads the slides
 * and the room session, starts the session over when it belongs to another game or activity, and
 * then activates the object. Activation runs OnEnable, which subscribes the handlers, publishes
 * the session and builds the ask list. The buttons change the session and publish it, while the
 * slide, counter and input are redrawn only when a session event for this game arrives. While the
 * pointer toggle is on, the touch position is mapped onto the slide and sent as throttled volatile
 * messages.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CyveVik.App.Model.Players;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Loadings;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Model.Common.Data.Firestore.Misc;
using CyveVik.Core.Model.Common.Interfaces;
using CyveVik.Core.Model.Models.Rooms;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Model.Models.Users.Data;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Gamification.Modules.Presentations.Components.Items;
using CyveVik.Gamification.Modules.Presentations.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.CoreLib.Patterns.Pool;
using CyveVik.Gamification.Model.Utils;

namespace CyveVik.Gamification.Modules.Presentations.Subviews
{
    public class PresentationsTopSubview : BaseTopSubview
    {
        private const int AskingPresentationRoleId = 10;

        [SerializeField] private TMP_Text _textSlideIndex = default;
        [SerializeField] private SlideItem _slideItem = default;
        [SerializeField] private Button _buttonPrev = default;
        [SerializeField] private Button _buttonNext = default;
        [SerializeField] private Button _buttonSend = default;
        [SerializeField] private Toggle _togglePointer = default;
        [SerializeField] private RectTransform _transformPresentation = default;
        [SerializeField] private RectTransform _transformPointer = default;
        [SerializeField] private TMP_InputField _inputField = default;
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private AskItem _askItemPrefab;
        /// <summary>
        /// Minimum number of seconds between pointer messages, measured on realtimeSinceStartup so
        /// that it does not depend on timeScale.
        /// </summary>
        [SerializeField] private float _pointerIntervalToSend = .3f;

        private int _presentationGameId;
        private string[] _slides;
        private PresentationSessionData _data;
        /// <summary>
        /// Reused buffer for GetWorldCorners, which fills the corners in the order bottom-left,
        /// top-left, top-right, bottom-right.
        /// </summary>
        private readonly Vector3[] _worldCorners = new Vector3[4];
        private readonly Pool<AskItem> _pool = new Pool<AskItem>();
        private readonly List<AskItem> _items = new List<AskItem>();
        private float _lastSendPointerTime;
        private bool _toPlayVideo;

        public void StartWith(int gameId)
        {
            var lastActivityId = GamesUtil.GetLastActivityId(gameId);
            _togglePointer.isOn = false;
            _transformPointer.gameObject.SetActive(false);
            _presentationGameId = gameId;
            _slides = PresentationsModule.GetSlidesOrNull(gameId);
            _data = RoomsModel.GetOrInitSession<PresentationSessionData>(CyveVik.Core.Systems.Navigation.NavigationSystem.RoomId);

            // Example: reopening the view for the same game and activity keeps the slide the
            // presenter left on. A different game id or activity id restarts at slide 0 with no
            // text.
            if (_data.GameId != gameId || _data.LastActivityId != lastActivityId)
            {
                _data.SlideIndex = 0;
                _data.TextOnSlide = string.Empty;
                _data.GameId = gameId;
                _data.LastActivityId = lastActivityId;
            }

            // OnEnable reads _data, so _data must be set before this line. If the object is
            // already active, OnEnable does not run again and nothing is sent here.
            gameObject.SetActive(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddHandlers();
            SendSessionData();
            UpdateAskItems();
        }

        protected override void Update()
        {
            base.Update();
            ProcessPointer();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveHandlers();
        }

        private void ProcessPointer()
        {
            if (_transformPointer.gameObject.activeSelf)
            {
                var inputPosition = InputUtil.TouchPosition;
                _transformPresentation.GetWorldCorners(_worldCorners);
                // Example: if the corners span x from 100 to 500, a touch at x 400 gives xNorm
                // 0.75. InverseLerp clamps, so a touch outside the slide pins the pointer to its
                // edge.
                var xNorm = Mathf.InverseLerp(_worldCorners[0].x, _worldCorners[3].x, inputPosition.x);
                var yNorm = Mathf.InverseLerp(_worldCorners[0].y, _worldCorners[1].y, inputPosition.y);
                var presentationRectInLocal = _transformPresentation.rect;
                var normalizedPosition = new Vector2(xNorm, yNorm);
                // The local pointer moves every frame, while the network message below is
                // throttled.
                _transformPointer.localPosition = Rect.NormalizedToPoint(presentationRectInLocal, normalizedPosition);

                // With the default of 0.3 s, at most about three pointer messages go out per
                // second.
                if (Time.realtimeSinceStartup > _lastSendPointerTime + _pointerIntervalToSend)
                {
                    _lastSendPointerTime = Time.realtimeSinceStartup;
                    SendVolatileData(true, normalizedPosition);
                }
            }
        }

        private void AddHandlers()
        {
            // Each subscription here has a matching removal in RemoveHandlers; adding one without
            // the other leaves a handler attached after disable.
            PresentationsModule.OnPresentationStateUpdated += PresentationStateUpdatedHandler;
            RoomsModel.DataEvents.AddHandler<PresentationSessionData>(PresentationSessionHandler);
            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleDataHandler);
            _buttonPrev.onClick.AddListener(PrevClickHandler);
            _buttonNext.onClick.AddListener(NextClickHandler);
            _buttonSend.onClick.AddListener(SendClickHandler);
            _togglePointer.onValueChanged.AddListener(ToggleValueChangedHandler);
        }

        private void RemoveHandlers()
        {
            PresentationsModule.OnPresentationStateUpdated -= PresentationStateUpdatedHandler;
            RoomsModel.DataEvents.RemoveHandler<PresentationSessionData>(PresentationSessionHandler);
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleDataHandler);
            _buttonPrev.onClick.RemoveListener(PrevClickHandler);
            _buttonNext.onClick.RemoveListener(NextClickHandler);
            _buttonSend.onClick.RemoveListener(SendClickHandler);
            _togglePointer.onValueChanged.RemoveListener(ToggleValueChangedHandler);
        }

        private void PresentationSessionHandler(PresentationSessionData data)
        {
            if (data.GameId == _presentationGameId)
            {
                _data = data;
                _inputField.text = _data.TextOnSlide;
                // SlideIndex is zero-based, so index 0 of 12 slides shows "1 / 12".
                _textSlideIndex.text = $"{_data.SlideIndex + 1} / {_slides.Length}";
                _slideItem.UpdateSlideView(_slides, _data);
            }
        }

        private void PrevClickHandler()
        {
            // Clamped at the first slide. Changing the slide also clears the text so that it does
            // not carry over to the new slide.
            _data.SlideIndex = Mathf.Max(0, _data.SlideIndex - 1);
            _data.TextOnSlide = string.Empty;
            SendSessionData();
        }

        private void NextClickHandler()
        {
            // Clamped at the last slide: with 12 slides, index 11 stays 11.
            _data.SlideIndex = Mathf.Min(_slides.Length - 1, _data.SlideIndex + 1);
            _data.TextOnSlide = string.Empty;
            SendSessionData();
        }

        private void SendClickHandler()
        {
            // Only the session is changed and published here; the redraw happens in
            // PresentationSessionHandler when a session event for this game arrives.
            _data.TextOnSlide = _inputField.text;
            SendSessionData();
        }

        private void ToggleValueChangedHandler(bool value)
        {
            _transformPointer.gameObject.SetActive(value);

            // Turning the pointer off sends a message with ToShowPointer false and a zero
            // position, which makes viewers' SlideItem hide its pointer.
            if (!value)
            {
                SendVolatileData(false, Vector2.zero);
            }
        }

        private void SendSessionData()
        {
            CommunicationSystem.SendSessionRoom<PresentationSessionData>(_data);
        }

        private void SendVolatileData(bool toShowPointer, Vector2 position)
        {
            ChatService.SendHiddenPublic(new PresentationVolatileData
            {
                GameId = _presentationGameId,
                ToShowPointer = toShowPointer,
                PointerNormalizedPosition = position
            });
        }

        private void UpdateAskItems()
        {
            // The pool is set up on first use. Each rebuild returns all rows to the pool and then
            // creates one row for each observed player who holds role AskingPresentationRoleId.
            _pool.InitIfNotYet(_askItemPrefab, _itemsContainer);
            _items.DeactivateAndClear(_pool);
            var askerPlayers = PlayersModel.GetAllObservedPlayers().Where(id => UsersModel.HasPlayerRole(id, AskingPresentationRoleId));

            foreach (var playerId in askerPlayers)
            {
                var item = _pool.CreateOrActivate();
                item.Set(playerId);
                _items.Add(item);
            }
        }

        private void PlayerRoleDataHandler(PlayerRoleData data)
        {
            // Any role change, for any user, rebuilds the whole list.
            UpdateAskItems();
        }

        private void PresentationStateUpdatedHandler()
        {
            // Closes the view once PresentationsModule no longer reports this game as loaded.
            if (!PresentationsModule.IsLoaded(_presentationGameId))
            {
                Hide();
            }
        }
    }
}
