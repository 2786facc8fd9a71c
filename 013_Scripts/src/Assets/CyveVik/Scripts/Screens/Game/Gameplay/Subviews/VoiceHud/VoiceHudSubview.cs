/*
 * Drives the voice chat HUD by mirroring VoiceService state into an exit button, a refresh button,
 * a microphone toggle or push-to-talk control, and a horizontally scrolling row of VoiceUserItem
 * entries. Room events rebuild that row from pooled items, with the current user first and then
 * the room's other users. Microphone control goes one of two ways: through the toggle, whose
 * change listener sets the transmit state, or through the pressing helper while push-to-talk is
 * on. Service and button listeners are added in OnEnable and removed in OnDisable, while the
 * toggle and pressing helper listeners are added once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Services.Voice.Components;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.UILib.Components.Helpers;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.VoiceHud
{
    public class VoiceHudSubview : BaseHudSubview
    {
        [SerializeField] private Button _buttonExit;
        [SerializeField] private Button _buttonRefreshVoice;
        [SerializeField] private Toggle _toggleMicEnabled;
        [SerializeField] private PressingHelper _pressingHelperMic;
        [SerializeField] private VoiceUserItem _voiceUserItemPrefab;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Button _buttonScrollArrow;
        /// <summary>
        /// Objects shown only while VoiceService.IsInRoom holds; HandleVoiceChanged switches them
        /// on each rebuild.
        /// </summary>
        [SerializeField] private List<GameObject> _showWhenInRoom = new();

        private readonly Pool<VoiceUserItem> _voiceUserItemsPool = new();
        private readonly List<VoiceUserItem> _voiceUserItems = new();

        private static bool IsInVoiceChat => VoiceService.IsInVoiceChat;
        private static bool IsInRoom => VoiceService.IsInRoom;

        private float ViewportWidth => _scrollRect.viewport.rect.width;
        private float ContentWidth => _scrollRect.content.rect.width;
        /// <summary>
        /// Scrollable distance in content pixels; zero or less means everything fits, so the scroll
        /// arrow stays hidden.
        /// </summary>
        private float ScrolledWidth => ContentWidth - ViewportWidth;

        protected override void Awake()
        {
            base.Awake();
            // Added once here rather than in OnEnable, so re-enabling the HUD never registers
            // these listeners twice.
            _toggleMicEnabled.onValueChanged.AddListener(VoiceService.ChangeTransmitState);
            _pressingHelperMic.OnStateChanged += PressingHelperHandler;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            VoiceService.OnRoomUsersChanged += HandleVoiceChanged;
            VoiceService.OnRoomLeave += HandleVoiceChanged;
            VoiceService.OnRoomJoined += HandleRoomJoined;
            VoiceService.OnPushToTalkChanged += HandlePushToTalk;

            // Synced before HandlePushToTalk runs below, because in toggle mode that method copies
            // _toggleMicEnabled.isOn back into the transmit state.
            _toggleMicEnabled.isOn = VoiceService.IsTransmitEnabled;

            _buttonExit.onClick.AddListener(TryLeaveVoiceChat);
            _buttonRefreshVoice.onClick.AddListener(RefreshVoice);
            _buttonScrollArrow.onClick.AddListener(ScrollArrowHandler);
            _scrollRect.onValueChanged.AddListener(ScrollHandler);

            // Run once by hand so the HUD matches room and push-to-talk state that existed before
            // these subscriptions were made.
            HandleVoiceChanged();
            HandlePushToTalk();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            VoiceService.OnRoomUsersChanged -= HandleVoiceChanged;
            VoiceService.OnRoomLeave -= HandleVoiceChanged;
            VoiceService.OnRoomJoined -= HandleRoomJoined;
            VoiceService.OnPushToTalkChanged -= HandlePushToTalk;

            _buttonExit.onClick.RemoveListener(TryLeaveVoiceChat);
            _buttonRefreshVoice.onClick.RemoveListener(RefreshVoice);
            _buttonScrollArrow.onClick.RemoveListener(ScrollArrowHandler);
            _scrollRect.onValueChanged.RemoveListener(ScrollHandler);
        }

        protected override void Update()
        {
            base.Update();
            // Microphone keys are read in HUD, middle UI and popup input modes.
            if (InputControlModel.IsHudOrMiddleUiMode || InputControlModel.UiInputMode == Model.InputControl.Enumerations.UiInputMode.Popup)
            {
                ProcessMicrophoneKeyInput();
            }
        }

        protected override void ProcessKeysInput()
        {
            if (IsInVoiceChat && Input.GetKeyDown(KeyCode.Escape))
            {
                TryLeaveVoiceChat();
            }

            // U rejoins the voice room, but not while the eye is in drone mode.
            if (IsInRoom && Input.GetKeyDown(KeyCode.U) && EyeModel.CurrentMode != EyeMode.Drone)
            {
                RefreshVoice();
            }
        }

        private void ProcessMicrophoneKeyInput()
        {
            if (VoiceService.IsPushToTalkEnabled)
            {
                // In push-to-talk mode M works as a hold: key down presses the helper, key up
                // releases it, and PressingHelperHandler switches transmitting to match.
                ProcessMicrophoneKeyForPushToTalk();
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                ProcessMicrophoneKeyDefault();
            }
        }

        private void ProcessMicrophoneKeyForPushToTalk()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                _pressingHelperMic.SetState(true);
            }
            else if (Input.GetKeyUp(KeyCode.M))
            {
                _pressingHelperMic.SetState(false);
            }
        }

        private void ProcessMicrophoneKeyDefault()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                // Flipping the toggle fires its onValueChanged listener, which passes the new
                // value to VoiceService.ChangeTransmitState.
                _toggleMicEnabled.isOn = !_toggleMicEnabled.isOn;
            }
        }

        private void HandleRoomJoined(string value)
        {
            // The microphone request comes before the rebuild of the user row.
            RequestMicrophoneIfNotSilent();
            HandleVoiceChanged();
        }

        private void HandleVoiceChanged()
        {
            _voiceUserItemsPool.InitIfNotYet(_voiceUserItemPrefab, _scrollRect.content);
            // Earlier entries go back through DeactivateAndClear before the list is rebuilt, so
            // items are reused rather than stacked.
            _voiceUserItems.DeactivateAndClear(_voiceUserItemsPool);
            _buttonExit.gameObject.SetActive(IsInVoiceChat);
            GameObjectUtil.SetState(_showWhenInRoom, IsInRoom);

            if (IsInRoom)
            {
                // The current user is always first, followed by the other users in the order
                // VoiceService returns them.
                var ids = new List<int> {UsersModel.CurrentUserId};
                ids.AddRange(VoiceService.GetCurrentRoomOtherUsers());
                ids.ForEach(AddItem);
                // The arrow check runs three frames later, so content and viewport widths are read
                // after the new items have had frames to be laid out.
                this.CallAfterFrames(UpdateScrollArrowState, 3);
            }
        }

        private void AddItem(int userId)
        {
            var item = _voiceUserItemsPool.CreateOrActivate();
            item.Set(userId);
            // A pooled item may keep an old sibling position, so moving it last makes the
            // on-screen order match the ids order.
            item.transform.SetAsLastSibling();
            _voiceUserItems.Add(item);
        }

        private void HandlePushToTalk()
        {
            GameObjectUtil.ChangeStateIfNeed(_pressingHelperMic.gameObject, VoiceService.IsPushToTalkEnabled);
            GameObjectUtil.ChangeStateIfNeed(_toggleMicEnabled.gameObject, !VoiceService.IsPushToTalkEnabled);
            // Push-to-talk starts with transmitting off until the helper is pressed; in toggle
            // mode the toggle's current value is applied again.
            if (VoiceService.IsPushToTalkEnabled)
            {
                VoiceService.ChangeTransmitState(false);
            }
            else
            {
                VoiceService.ChangeTransmitState(_toggleMicEnabled.isOn);
            }
        }

        private void PressingHelperHandler()
        {
            if (VoiceService.IsPushToTalkEnabled)
            {
                VoiceService.ChangeTransmitState(_pressingHelperMic.IsPressing);
            }
        }

        private void UpdateScrollArrowState()
        {
            // The arrow shows only when content overflows and the view is not yet near the right
            // end, meaning normalized x is below 0.9.
            var canScroll = ScrolledWidth > 0 && _scrollRect.normalizedPosition.x < 0.9f;
            GameObjectUtil.ChangeStateIfNeed(_buttonScrollArrow.gameObject, canScroll);
        }

        private void ScrollArrowHandler()
        {
            // Advances by 80% of a viewport width converted to normalized units. Example: viewport
            // 400 and content 1400 give ScrolledWidth 1000 and a step of 0.8*400/1000 = 0.32; from
            // 0.8 the sum 1.12 clamps to 1.
            var value = Mathf.Clamp01(_scrollRect.normalizedPosition.x + 0.8f * ViewportWidth / ScrolledWidth);
            // Only x carries the new position; y is set to 0.
            _scrollRect.normalizedPosition = Vector2.right * value;
        }

        private void ScrollHandler(Vector2 value)
        {
            UpdateScrollArrowState();
        }

        private static void RequestMicrophoneIfNotSilent()
        {
            // Microphone access is requested only when the send group is not silent.
            if (VoiceService.IsNotSilentSendGroup)
            {
                MicrophoneUtil.TryRequest();
            }
        }

        private static void TryLeaveVoiceChat()
        {
            // Leaving happens only after the player accepts the "ExitVoiceChat" confirmation.
            Confirm.Show("ExitVoiceChat", VoiceService.LeaveVoiceChat);
        }

        private static void RefreshVoice()
        {
            VoiceService.RejoinRoom();
        }
    }
}
