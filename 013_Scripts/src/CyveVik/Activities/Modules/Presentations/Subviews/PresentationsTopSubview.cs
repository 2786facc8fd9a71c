/*
 * Presenter's control panel for one presentation activity. StartWith loads the slides and the
 * cached server data, resets that data when it belongs to another activity or an earlier start,
 * and then activates the panel. OnEnable subscribes the handlers, sends the current data to the
 * server and builds the list of players with role 10. Prev, Next and Send change the slide index
 * or text in the first array elements and resend the whole data. While the pointer toggle is on,
 * Update follows the touch over the slide and sends its normalized position as volatile chat data,
 * throttled by _pointerIntervalToSend.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Presentations.Components.Items;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Activities.Model.Utils;
using CyveVik.App.Model.Players;
using CyveVik.App.Screens.Common.Attributes;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Presentations.Subviews
{
    public class PresentationsTopSubview : BaseTopSubview
    {
        /// <summary>
        /// Minimum number of seconds between pointer messages; the local pointer still moves every
        /// frame.
        /// </summary>
        [TabInspector("Prefabs")] [UnityEngine.SerializeField]
        private float _pointerIntervalToSend = 0.3f;

        [TabInspector("Gui")] [UnityEngine.SerializeField]
        private TMP_Text _textSlideIndex;

        [UnityEngine.SerializeField] private SlideItem _slideItem;
        [UnityEngine.SerializeField] private Button _buttonPrev;
        [UnityEngine.SerializeField] private Button _buttonNext;
        [UnityEngine.SerializeField] private Button _buttonSend;
        [UnityEngine.SerializeField] private Toggle _togglePointer;
        [UnityEngine.SerializeField] private RectTransform _transformPresentation;
        [UnityEngine.SerializeField] private RectTransform _transformPointer;
        [UnityEngine.SerializeField] private TMP_InputField _inputField;
        [UnityEngine.SerializeField] private Transform _itemsContainer;
        [UnityEngine.SerializeField] private AskItem _askItemPrefab;

        /// <summary>
        /// Reused buffer for GetWorldCorners, so no array is allocated each frame.
        /// </summary>
        private readonly Vector3[] _worldCorners = new Vector3[4];

        /// <summary>
        /// _pool recycles AskItem rows, and _items holds the rows currently shown so they can be
        /// returned when the list is rebuilt.
        /// </summary>
        private readonly Pool<AskItem> _pool = new Pool<AskItem>();
        private readonly List<AskItem> _items = new List<AskItem>();

        private int _presentationActivityId;
        /// <summary>
        /// Start id of the run being controlled; server updates from any other run are ignored.
        /// </summary>
        private long _activityStartId;
        private string[] _slides;

        private Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData _data;
        private float _lastSendPointerTime;

        /// <summary>
        /// Fields are set before SetActive(true) because activation runs OnEnable, which sends
        /// _data and so needs it ready.
        /// </summary>
        public void StartWith(int activityId)
        {
            _activityStartId = ActivitiesUtil.GetActivityStartId(activityId);

            _togglePointer.isOn = false;
            _transformPointer.gameObject.SetActive(false);

            _presentationActivityId = activityId;
            _slides = PresentationsModule.GetSlidesOrNull(activityId);

            _data = ActivitiesModel.GetOrInitServer<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(activityId);

            // The data is reset to slide 0 with no text when it belongs to another activity or a
            // previous run. The id and start id are then stamped so PresentationServerHandler
            // accepts the matching updates.
            if (_data.ActivityId != activityId || _data.Data.ActivityStartId != _activityStartId)
            {
                _data.Data.IntArray = new [] { 0 };
                _data.Data.StringArray = new [] {string.Empty};
                _data.ActivityId = activityId;
                _data.Data.ActivityStartId = _activityStartId;
            }

            gameObject.SetActive(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddHandlers();
            // The label, input field and preview are filled only in PresentationServerHandler, so
            // they update once matching server data arrives.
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
            // The active state of the pointer object stands in for the toggle state.
            if (_transformPointer.gameObject.activeSelf)
            {
                var touchPosition = InputUtil.TouchPosition;
                _transformPresentation.GetWorldCorners(_worldCorners);
                // World corners run bottom-left, top-left, top-right, bottom-right, so corners 0
                // to 3 span x and corners 0 to 1 span y. InverseLerp clamps: a touch at x=150
                // between edges 100 and 300 gives 0.25, and a touch left of 100 gives 0.
                var x = Mathf.InverseLerp(_worldCorners[0].x, _worldCorners[3].x, touchPosition.x);
                var y = Mathf.InverseLerp(_worldCorners[0].y, _worldCorners[1].y, touchPosition.y);
                var rect = _transformPresentation.rect;
                var normalizedPoint = new Vector2(x, y);
                _transformPointer.localPosition = Rect.NormalizedToPoint(rect, normalizedPoint);

                // Uses unscaled real time. With a 0.3 s interval, one second of dragging sends
                // about three messages.
                if (Time.realtimeSinceStartup > _lastSendPointerTime + _pointerIntervalToSend)
                {
                    _lastSendPointerTime = Time.realtimeSinceStartup;
                    SendVolatileData(true, normalizedPoint);
                }
            }
        }

        /// <summary>
        /// Mirrors RemoveHandlers one to one; if an entry is added here without its removal there,
        /// the handler stays subscribed after the panel is disabled.
        /// </summary>
        private void AddHandlers()
        {
            PresentationsModule.OnPresentationStateUpdated += PresentationStateUpdatedHandler;
            ActivitiesModel.DataEvents.AddHandler<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(PresentationServerHandler);
            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleDataHandler);
            _buttonPrev.onClick.AddListener(PrevClickHandler);
            _buttonNext.onClick.AddListener(NextClickHandler);
            _buttonSend.onClick.AddListener(SendClickHandler);
            _togglePointer.onValueChanged.AddListener(ToggleValueChangedHandler);
        }

        private void RemoveHandlers()
        {
            PresentationsModule.OnPresentationStateUpdated -= PresentationStateUpdatedHandler;
            ActivitiesModel.DataEvents.RemoveHandler<Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData>(PresentationServerHandler);
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleDataHandler);
            _buttonPrev.onClick.RemoveListener(PrevClickHandler);
            _buttonNext.onClick.RemoveListener(NextClickHandler);
            _buttonSend.onClick.RemoveListener(SendClickHandler);
            _togglePointer.onValueChanged.RemoveListener(ToggleValueChangedHandler);
        }

        private void PresentationServerHandler(Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData data)
        {
            // Checking the start id as well drops late updates from an earlier run of the same
            // activity.
            if (data.ActivityId == _presentationActivityId && data.Data.ActivityStartId == _activityStartId)
            {
                _data = data;
                _inputField.text = _data.Data.StringArray.FirstOrDefault();

                var index = _data.Data.IntArray.FirstOrDefault();
                // Shows a one-based index; for example, index 2 of 5 slides displays "3 / 5".
                _textSlideIndex.text = $"{index + 1} / {_slides.Length}";

                _slideItem.UpdateSlideView(_slides, _data);
            }
        }

        private void PrevClickHandler()
        {
            // Clamped at 0. Changing slide clears the overlay text so it does not carry over to
            // the new slide.
            _data.Data.IntArray[0] = Mathf.Max(0, _data.Data.IntArray[0] - 1);
            _data.Data.StringArray[0] = string.Empty;
            SendSessionData();
        }

        private void NextClickHandler()
        {
            // Clamped at the last slide; with 5 slides, index 4 stays 4.
            _data.Data.IntArray[0] = Mathf.Min(_slides.Length - 1, _data.Data.IntArray[0] + 1);
            _data.Data.StringArray[0] = string.Empty;
            SendSessionData();
        }

        private void SendClickHandler()
        {
            // Only this button publishes the typed text; editing the field alone sends nothing.
            _data.Data.StringArray[0] = _inputField.text;
            SendSessionData();
        }

        private void ToggleValueChangedHandler(bool value)
        {
            _transformPointer.gameObject.SetActive(value);

            // Switching the pointer off tells viewers to hide it. Switching it on sends nothing
            // until the next throttled send in Update.
            if (!value)
            {
                SendVolatileData(false, Vector2.zero);
            }
        }

        private void SendSessionData()
        {
            // The whole data object is sent, so the slide index and the text always travel
            // together.
            CommunicationSystem.SendServerActivity(_data);
        }

        private void SendVolatileData(bool toShowPointer, Vector2 position)
        {
            // Pointer updates go out as hidden public chat messages, which
            // PresentationVisualizerItem receives through ChatService.DataEvents.
            ChatService.SendHiddenPublic(new PresentationVolatileData
            {
                ActivityId = _presentationActivityId,
                ToShowPointer = toShowPointer,
                PointerNormalizedPosition = position
            });
        }

        private void UpdateAskItems()
        {
            _pool.InitIfNotYet(_askItemPrefab, _itemsContainer);
            // Every current row goes back to the pool before the list is rebuilt.
            _items.DeactivateAndClear(_pool);

            // Lists observed players who hold role 10; each row's toggle then shows whether that
            // player also holds role 11.
            var ids = PlayersModel.GetAllObservedPlayers().Where(id => UsersModel.HasPlayerRole(id, 10));

            foreach (var id in ids)
            {
                var item = _pool.CreateOrActivate();
                item.Set(id);
                _items.Add(item);
            }
        }

        private void PlayerRoleDataHandler(PlayerRoleData data)
        {
            // Any role change rebuilds the whole list, so the toggles show the new roles.
            UpdateAskItems();
        }

        private void PresentationStateUpdatedHandler()
        {
            // Closes the panel once the presentation it controls has finished and been removed
            // from the module.
            if (!PresentationsModule.IsLoaded(_presentationActivityId))
            {
                Hide();
            }
        }
    }
}
