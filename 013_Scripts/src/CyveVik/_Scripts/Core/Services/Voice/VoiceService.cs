/*
 * Drives the Photon Voice client through static calls on one scene instance, and Init must run
 * first because it fetches the recorder that the other calls use. Joins go through JoinRoomImpl,
 * which first leaves another room or connects, queuing the join until the client reaches the
 * master server. Outcomes arrive later through the matchmaking callbacks and state changes, which
 * drain the queued success and failure actions. Special voice zones, matched by room and area,
 * move the client into a room named by the zone's room id and choose which groups it sends on and
 * hears. Ordinary chats use group 0 and are left once no other speaker has remained for 4 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using Photon.Voice.Unity;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Voice.Model.Data;
using PrinoNo.AssFramework.Core.Services;
using PrinoNo.AddressablesLib.Model;
using PrinoNo.CoreLib.Patterns.DataHolder;
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;

namespace CyveVik.Core.Services.Voice
{
    public class VoiceService : BaseMonoService<VoiceService>, IMatchmakingCallbacks
    {
        /// <summary>
        /// Seconds an ordinary voice chat may stay without other linked speakers before Update
        /// leaves it.
        /// </summary>
        private const float DelayToLeaveEmptyVoiceChat = 4f;
        
        /// <summary>
        /// NoiseReduction, a 0 to 1 value, interpolates between these two to give the recorder's
        /// voice detection threshold.
        /// </summary>
        private const float VoiceDetectionThresholdMin = 0.01f;
        private const float VoiceDetectionThresholdMax = 0.1f;
        private const float NoiseReductionDefault = 0.3f;
        private const float NoiseReductionAndroid = 0.7f;

        /// <summary>
        /// Group 0 is Photon's default group, heard by everyone in the room; 255 is the send group
        /// for users who should not be heard in a zone.
        /// </summary>
        private const byte GlobalVoiceGroup = 0;
        private const byte SilentVoiceGroup = 255;

        /// <summary>
        /// PlayerPrefs keys that keep the push-to-talk flag and the noise reduction between
        /// sessions.
        /// </summary>
        private const string PushToTalkKey = "PushToTalk";
        private const string NoiseReductionKey = "NoiseReduction";

        [SerializeField] private GameObject _gameObjectVoicePure;
        [SerializeField] private VoiceConnection _voiceConnection;
        
        /// <summary>
        /// Zone data gathered from enabled holders; FindSpecialVoiceZone returns the first match in
        /// this list's order.
        /// </summary>
        private static readonly List<SpecialVoiceZoneData> SpecialVoiceZones = new List<SpecialVoiceZoneData>();
        /// <summary>
        /// Success and failure pairs for joins in flight, resolved by the join callbacks and
        /// dropped on disconnect.
        /// </summary>
        private static readonly List<PrinoNo.CoreLib.Data.SuccessFailActions> OnJoinRoomActions = new List<PrinoNo.CoreLib.Data.SuccessFailActions>();
        /// <summary>
        /// Actions run once the client reaches the master server while a connection is still
        /// wanted; they carry joins queued before Connect and the follow-ups of LeaveRoom.
        /// </summary>
        private static readonly List<Action> OnConnectedToMaster = new List<Action>();
        /// <summary>
        /// Numeric user ids of remote speakers linked in the current room, without duplicates; its
        /// count arms or disarms the empty-room timer.
        /// </summary>
        private static readonly List<int> CurrentOtherUsersIds = new List<int>();
        
        private static Recorder _recorder;
        /// <summary>
        /// The last requested send group, kept together with the interest groups so OnJoinedRoom
        /// can apply them again, since group changes made outside a room never reach the server.
        /// </summary>
        private static byte _lastSendGroup;
        /// <summary>
        /// Byte of the area last used as a zone send group, reused when the player's role changes.
        /// </summary>
        private static byte _lastAreaGroup;
        private static byte[] _lastInterestGroups;
        /// <summary>
        /// Room of the last successful join; LeaveRoom clears it so that returning to the master
        /// server after a deliberate leave does not rejoin.
        /// </summary>
        private static string _lastRoomName;
        /// <summary>
        /// Ordinary voice chat to return to after leaving a special zone; it is empty when there is
        /// none.
        /// </summary>
        private static string _lastVoiceChatRoomName;
        /// <summary>
        /// Time.time after which Update leaves an ordinary voice chat; it is float.MaxValue while
        /// others are present or a join is starting.
        /// </summary>
        private static float _timeToLeaveEmptyRoom;

        private static bool _wasMicrophoneSelected;
        private static bool _wasInit;
        private static SpecialVoiceZoneData _currentVoiceZone;
        /// <summary>
        /// Whether a connection is wanted: when false, reaching the master server disconnects
        /// instead of running queued actions.
        /// </summary>
        private static bool _needConnection;

        public static bool NeedToConnect => _needConnection && !Instance._voiceConnection.Client.IsConnected;
        public static string CurrentRoomName => Instance._voiceConnection.Client.CurrentRoom?.Name;
        /// <summary>
        /// Ordinary voice chat means being in a room with no special zone active, so zone rooms are
        /// never left by the empty-room timer.
        /// </summary>
        public static bool IsInVoiceChat => IsInRoom && IsNotInSpecialVoiceZone;
        public static bool IsNotInVoiceChat => !IsInVoiceChat;
        public static bool IsInRoom => Instance._voiceConnection.Client.InRoom;
        public static bool IsInSpecialVoiceZone => _currentVoiceZone != null;
        public static bool IsTransmitEnabled => _recorder.TransmitEnabled;
        /// <summary>
        /// True when the latest peak amplitude reaches the detection threshold derived from
        /// NoiseReduction.
        /// </summary>
        public static bool IsSufficientRecorderLevel => _recorder.LevelMeter.CurrentPeakAmp >= _recorder.VoiceDetectionThreshold;
        public static bool IsNotSilentSendGroup => _lastSendGroup != SilentVoiceGroup;
        public static bool IsPushToTalkEnabled { get; private set; }
        public static float NoiseReduction { get; private set; }

        private static bool IsConnectedAndReady => Instance._voiceConnection.Client.IsConnectedAndReady;
        private static bool IsNotInSpecialVoiceZone => _currentVoiceZone == null;

        private void Update()
        {
            // Polls the empty-room deadline every frame.
            LeaveEmptyVoiceChatIfNeed();
        }

        public static void Init()
        {
            // Only the first call does this setup, while every call, later ones included, rebuilds
            // the special zone list.
            if (_wasInit == false)
            {
                InitValues();
                
                // Role changes of the current user pick the zone send group again.
                UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleHandler);
                
                _recorder = Instance._gameObjectVoicePure.GetComponent<Recorder>();
                _recorder.VoiceDetectionThreshold = GetVoiceDetectionThreshold();
                _recorder.MicrophoneType = Recorder.MicType.Unity;

                // Enables the connection and routes matchmaking callbacks, state changes and new
                // speakers into this service; nothing here connects yet.
                Instance._voiceConnection.enabled = true;
                Instance._voiceConnection.Client.AddCallbackTarget(Instance);
                Instance._voiceConnection.Client.StateChanged += StateChangedHandler;
                Instance._voiceConnection.SpeakerLinked += SpeakerLinkedHandler;

                // Moves the service and the recorder to the scene root before the recorder is
                // activated.
                Instance.transform.SetParent(null);
                _recorder.transform.SetParent(null);
                _recorder.gameObject.SetActive(true);
                
                _wasInit = true;
            }

            InitSpecialVoiceZones();
        }

        public static void Connect()
        {
            // Reuses PUN's AppSettings for the voice client and sets its user id to the current
            // user's, which other clients then parse from Speaker actors.
            Instance._voiceConnection.Settings = PhotonNetwork.PhotonServerSettings.AppSettings;
            Instance._voiceConnection.Client.UserId = UsersModel.CurrentUserIdAsString;
            Instance._voiceConnection.ConnectUsingSettings();
        }

        public static void SelectPhotonMicrophone(int deviceId)
        {
            _recorder.MicrophoneType = Recorder.MicType.Photon;
            _recorder.PhotonMicrophoneDeviceId = deviceId;
            // Photon's reaction to system device changes stays off on macOS players;
            // ProcessMicrophoneSelected sets the same flag again.
            _recorder.ReactOnSystemChanges = Application.platform != RuntimePlatform.OSXPlayer;
            ProcessMicrophoneSelected();
        }

        public static void SelectUnityMicrophone(string microphoneName)
        {
            _recorder.MicrophoneType = Recorder.MicType.Unity;
            _recorder.UnityMicrophoneDevice = microphoneName;
            ProcessMicrophoneSelected();
        }

        public static Recorder.MicType GetMicType()
        {
            return _recorder.MicrophoneType;
        }

        public static void SetMicType(Recorder.MicType micType)
        {
            _recorder.MicrophoneType = micType;
            ProcessMicrophoneSelected();
        }

        public static bool IsMicrophoneSelected(Recorder.MicType micType, string microphoneName, int photonDeviceId)
        {
            // The mic type must match; Photon devices then compare by id and Unity devices by
            // name, and a null name never matches.
            if (_recorder.MicrophoneType != micType)
                return false;

            if (micType == Recorder.MicType.Photon)
            {
                return _recorder.PhotonMicrophoneDeviceId == photonDeviceId;
            }
            
            return microphoneName != null && microphoneName.Equals(_recorder.UnityMicrophoneDevice);
        }

        public static string GenerateVoiceChatName()
        {
            // Joins the current user id and the UTC tick count with an underscore, for example
            // user 42 gives 42_ followed by the ticks.
            return string.Join("_", UsersModel.CurrentUserId, DateTime.UtcNow.Ticks);
        }
        
        public static void JoinVoiceChat(string roomName, Action onSuccess, Action onFail)
        {
            _lastVoiceChatRoomName = roomName;
            
            // Ordinary chats send on group 0 and hear only group 0, since new byte[1] holds a
            // single zero; both are cached and applied again in OnJoinedRoom.
            SetSendingGroup(GlobalVoiceGroup);
            SetInterestGroups(new byte[1]);
            JoinRoomImpl(roomName, onSuccess.Invoke, onFail);
        }

        /// <summary>
        /// The events start with empty handlers, so invoking them never meets null.
        /// </summary>
        public static event Action<string> OnRoomJoined = _ => { };
        
        public static event Action OnRoomLeave = () => { };
        
        public static event Action OnRoomUsersChanged = () => { };
        
        public static event Action OnPushToTalkChanged = () => { };

        public static IEnumerable<int> GetCurrentRoomOtherUsers()
        {
            // A read-only view over the live list, so it reflects later additions and removals.
            return CurrentOtherUsersIds.AsReadOnly();
        }
        
        public static void LeaveVoiceChat()
        {
            // With the flag cleared, the client disconnects once it is back on the master server
            // after leaving.
            _needConnection = false;
            _lastVoiceChatRoomName = string.Empty;
            
            LeaveRoom(() => { }, () => { });
        }

        public static void RejoinRoom()
        {
            // Leaves and then joins the same room by name once the master server is reached, if a
            // connection is still wanted; outside a room it does nothing.
            if (IsInRoom)
            {
                string roomName = Instance._voiceConnection.Client.CurrentRoom.Name;
                LeaveRoom(() => JoinRoom(roomName, () => { }, () => { }), () => { });
            }
        }

        public static void ChangeTransmitState(bool isEnabled)
        {
            _recorder.TransmitEnabled = isEnabled;
        }

        public static void ChangePushToTalkState(bool isEnabled)
        {
            if (IsPushToTalkEnabled != isEnabled)
            {
                // The event and the saved preference fire only on an actual change.
                IsPushToTalkEnabled = isEnabled;
                OnPushToTalkChanged?.Invoke();

                PlayerPrefs.SetInt(PushToTalkKey, isEnabled ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        
        public static void ChangeNoiseReduction(float value)
        {
            // Values outside 0 to 1 are stored as given, but Mathf.Lerp clamps them, so the
            // threshold stays between 0.01 and 0.1, and 0.3 gives 0.037.
            NoiseReduction = value;
            _recorder.VoiceDetectionThreshold = GetVoiceDetectionThreshold();

            PlayerPrefs.SetFloat(NoiseReductionKey, NoiseReduction);
            PlayerPrefs.Save();
        }

        public static void Disconnect()
        {
            Instance._voiceConnection.Client?.Disconnect();
        }

        public static void HandleAreaChanged(int areaIndex, List<int> nearbyAreas)
        {
            // Only a zone room reacts to area moves; ordinary chats keep their groups.
            if (IsInRoom && IsInSpecialVoiceZone)
            {
                SetGroupsForVoiceZone(_currentVoiceZone, areaIndex, nearbyAreas);
            }
        }

        public static void HandleRoomChanged(int roomId, int areaIndex, List<int> nearbyAreas)
        {
            SpecialVoiceZoneData specialVoiceZone = FindSpecialVoiceZone(roomId, areaIndex);
            
            if (specialVoiceZone != null)
            {
                // Zone rooms are named by the room id alone, so zones sharing a room id share one
                // voice room.
                string roomName = specialVoiceZone._roomId.ToString();

                // The lookup runs now, but the group change and the join wait until no addressable
                // loading is in progress.
                AssetReferencesModel.CallWhenNoLoading(Instance, () =>
                {
                    SetGroupsForVoiceZone(specialVoiceZone, areaIndex, nearbyAreas);
                    JoinRoomImpl(roomName, () => { }, () => { });
                });
            }
            else if(_currentVoiceZone != null)
            {
                // Leaving a zone returns to the remembered voice chat or leaves the room.
                AssetReferencesModel.CallWhenNoLoading(Instance, LeaveSpecialVoiceZone);
            }

            // Set at once, before the deferred join or leave runs, so IsInSpecialVoiceZone
            // reflects the new room immediately.
            _currentVoiceZone = specialVoiceZone;
        }

        private static void ProcessMicrophoneSelected()
        {
            _wasMicrophoneSelected = true;
            _recorder.ReliableMode = true;
            _recorder.ReactOnSystemChanges = Application.platform != RuntimePlatform.OSXPlayer;
            
            // Recording restarts only when the recorder reports that the new device settings need
            // it.
            if (_recorder.RequiresRestart)
            {
                _recorder.RestartRecording();
            }
        }

        private static void DispatchRoomJoined(string voiceRoomName)
        {
            TryCatchUtil.TryInvoke(OnRoomJoined, voiceRoomName);
        }

        private static void DispatchRoomLeave()
        {
            TryCatchUtil.TryInvoke(OnRoomLeave);
        }
        
        private static void DispatchRoomUsersChanged()
        {
            TryCatchUtil.TryInvoke(OnRoomUsersChanged);
        }

        void IMatchmakingCallbacks.OnFriendListUpdate(List<FriendInfo> friendList) { }
        void IMatchmakingCallbacks.OnCreatedRoom() { }

        void IMatchmakingCallbacks.OnCreateRoomFailed(short returnCode, string message) { }

        void IMatchmakingCallbacks.OnJoinedRoom()
        {
            // Pending successes run first, then the cached groups are sent now that the client is
            // in a room, then listeners get the room name, and the empty-room timer is rearmed
            // from the speaker count.
            _lastRoomName = _voiceConnection.Client.CurrentRoom.Name;
            
            CallbacksUtil.DispatchSuccessAndClear(OnJoinRoomActions);
            SetSendingGroup(_lastSendGroup);
            SetInterestGroups(_lastInterestGroups);
            DispatchRoomJoined(_lastRoomName);
            
            HandleUsersChanged();
        }

        void IMatchmakingCallbacks.OnJoinRoomFailed(short returnCode, string message)
        {
            // A failed join resolves every pending join with its failure action.
            CallbacksUtil.DispatchFailAndClear(OnJoinRoomActions);
        }
        
        void IMatchmakingCallbacks.OnJoinRandomFailed(short returnCode, string message)
        {
            CallbacksUtil.DispatchFailAndClear(OnJoinRoomActions);
        }
        
        void IMatchmakingCallbacks.OnLeftRoom()
        {
            // Linked speakers belong to the room just left, so the list is emptied before
            // listeners hear of it.
            CurrentOtherUsersIds.Clear();
            
            DispatchRoomLeave();
            HandleUsersChanged();
        }
        
        private static void StateChangedHandler(ClientState previousState, ClientState state)
        {
            switch (state)
            {
                // On disconnect, pending join and master-server actions are discarded without
                // being called.
                case ClientState.Disconnected:
                    OnJoinRoomActions.Clear();
                    OnConnectedToMaster.Clear();
                    break;
                
                // The client returns here after connecting and after leaving a room; queued
                // actions run first, then the last room is rejoined if its name is still set.
                case ClientState.ConnectedToMasterServer when _needConnection:
                    CallbacksUtil.DispatchAndClear(OnConnectedToMaster);
                    RestoreLastState();
                    break;
                
                // A connection is no longer wanted, for example after LeaveVoiceChat, so the
                // client disconnects.
                case ClientState.ConnectedToMasterServer when _needConnection == false:
                    Disconnect();
                    break;
            }
        }
        
        private static void SpeakerLinkedHandler(Speaker speaker)
        {
            // Subscribing here lets removal of this speaker's voice drop its user again.
            speaker.OnRemoteVoiceRemoveAction += RemoteVoiceRemoveHandler;
            
            // Actor user ids are visible because JoinRoom sets PublishUserId; ids that do not
            // parse as int are ignored, and a second speaker of the same user is not counted
            // twice.
            if (int.TryParse(speaker.Actor.UserId, out int currentUserId) && CurrentOtherUsersIds.Contains(currentUserId) == false)
            {
                CurrentOtherUsersIds.Add(currentUserId);
                HandleUsersChanged();
            }
        }
        
        private static void RemoteVoiceRemoveHandler(Speaker speaker)
        {
            // The id leaves the list on the first removal for that user.
            if (int.TryParse(speaker.Actor.UserId, out int currentUserId) && CurrentOtherUsersIds.Contains(currentUserId))
            {
                CurrentOtherUsersIds.Remove(currentUserId);
                HandleUsersChanged();
            }
        }

        private static void PlayerRoleHandler(PlayerRoleData playerRoleData)
        {
            // Applies the zone groups again with the stored area and interest groups, so gaining
            // or losing the global voice role switches the send group.
            if (playerRoleData.UserId == UsersModel.CurrentUserId && IsInRoom && IsInSpecialVoiceZone)
            {
                SetGroupsForVoiceZone(_currentVoiceZone, _lastAreaGroup, _lastInterestGroups);
            }
        }
        
        private static void InitValues()
        {
            bool isPlatformAndroid = ApplicationUtil.IsAndroidCompilationPlatform;
            // Android defaults to push-to-talk on and noise reduction 0.7, other platforms to off
            // and 0.3; saved preferences override both.
            int defaultPushToTalkKey = isPlatformAndroid ? 1 : 0;
            float defaultNoiseReduction = isPlatformAndroid ? NoiseReductionAndroid : NoiseReductionDefault;

            IsPushToTalkEnabled = PlayerPrefs.GetInt(PushToTalkKey, defaultPushToTalkKey) > 0;
            NoiseReduction = PlayerPrefs.GetFloat(NoiseReductionKey, defaultNoiseReduction);
        }

        private static float GetVoiceDetectionThreshold()
        {
            // Mathf.Lerp clamps NoiseReduction to 0 to 1: 0 gives 0.01, 1 gives 0.1 and 0.7 gives
            // 0.073.
            return Mathf.Lerp(VoiceDetectionThresholdMin, VoiceDetectionThresholdMax, NoiseReduction);
        }

        private static void InitSpecialVoiceZones()
        {
            // Rebuilt on the next frame from the enabled holders; until then FindSpecialVoiceZone
            // sees the previous list.
            CoroutinesUtil.CallNextFrame(Instance, () =>
            {
                SpecialVoiceZones.Clear();
                ListedDataHolder<SpecialVoiceZoneData>.ForEachEnabled(h => SpecialVoiceZones.Add(h.HolderTarget));
            });
        }
        
        private static SpecialVoiceZoneData FindSpecialVoiceZone(int roomId, int areaIndex)
        {
            // Area bounds are inclusive, so with the defaults 1 and 255 any area from 1 to 255 in
            // that room matches.
            return SpecialVoiceZones.Find(s => s._roomId == roomId && areaIndex >= s._startAreaIndex && areaIndex <= s._endAreaIndex);
        }

        private static void LeaveEmptyVoiceChatIfNeed()
        {
            // Zone rooms and rooms already being left are skipped; the deadline moves 4 seconds
            // ahead so the leave is not requested again on the following frames.
            if (IsInVoiceChat && Instance._voiceConnection.ClientState != ClientState.Leaving && Time.time > _timeToLeaveEmptyRoom)
            {
                _timeToLeaveEmptyRoom = Time.time + DelayToLeaveEmptyVoiceChat;
                LeaveVoiceChat();
            }
        }
        
        private static void JoinRoom(string roomName, Action onSuccess, Action onFail)
        {
            // Fails at once unless the client is connected and ready; callers that may be offline
            // use JoinRoomImpl, which connects first.
            if (IsConnectedAndReady)
            {
                // If no microphone was chosen, a default is picked, and recording starts before
                // the room request is sent.
                SelectMicrophoneIfNotYet();
                StartRecording();

                // Disarms the empty-room timer until OnJoinedRoom recomputes it from the speaker
                // count.
                _timeToLeaveEmptyRoom = float.MaxValue;
                OnJoinRoomActions.Add(new PrinoNo.CoreLib.Data.SuccessFailActions(onSuccess, onFail));

                // PublishUserId makes each actor's user id visible, which SpeakerLinkedHandler
                // needs in order to count users.
                var enterRoomArgs = new EnterRoomParams { RoomName = roomName, RoomOptions = new RoomOptions { PublishUserId = true } };
                // The bool from OpJoinOrCreateRoom, telling whether the request could be sent,
                // goes to CallbacksUtil with the entry just added.
                CallbacksUtil.HandleResult(Instance._voiceConnection.Client.OpJoinOrCreateRoom(enterRoomArgs), 
                    OnJoinRoomActions,
                    OnJoinRoomActions[OnJoinRoomActions.Count - 1],
                    onFail);
            }
            else
            {
                onFail.Invoke();
            }
        }
        
        private static void JoinRoomImpl(string roomName, Action onSuccess, Action onFail)
        {
            // Marks a connection as wanted, so reaching the master server runs queued actions
            // instead of disconnecting.
            _needConnection = true;
            
            if (IsInRoom)
            {
                // Being in the requested room already succeeds at once; any other room is left
                // first, and the join follows on the master server.
                if (CurrentRoomName.Equals(roomName))
                {
                    onSuccess.Invoke();
                }
                else
                {
                    LeaveRoom(() => JoinRoom(roomName, onSuccess, onFail), onFail);
                }
            }
            else if (IsConnectedAndReady)
            {
                JoinRoom(roomName, onSuccess, onFail);
            }
            else
            {
                // Offline, the join is queued until the master server is reached, and Connect
                // starts the connection.
                OnConnectedToMaster.Add(() => JoinRoom(roomName, onSuccess, onFail));
                Connect();
            }
        }
        
        private static void LeaveRoom(Action onSuccess, Action onFail)
        {
            // Recording stops and the last room name is cleared before leaving, so the
            // master-server handler does not rejoin it.
            StopRecording();
            _lastRoomName = string.Empty;
            
            // onSuccess runs when the client is back on the master server, but only while a
            // connection is wanted.
            OnConnectedToMaster.Add(onSuccess);
            CallbacksUtil.HandleResult(Instance._voiceConnection.Client.OpLeaveRoom(false), OnConnectedToMaster, onSuccess, onFail);
        }

        private static void LeaveRoomIfNotYet()
        {
            if (IsInRoom)
            {
                LeaveRoom(() => { }, () => { });
            }
            else
            {
                _lastRoomName = string.Empty;
            }
        }

        private static void LeaveSpecialVoiceZone()
        {
            // With the flag cleared, the client disconnects after the leave, unless JoinVoiceChat
            // sets it again to return to the remembered chat.
            _needConnection = false;

            if (string.IsNullOrEmpty(_lastVoiceChatRoomName))
            {
                LeaveRoomIfNotYet();
            }
            else
            {
                JoinVoiceChat(_lastVoiceChatRoomName, () => { }, () => { });
            }
        }

        private static void HandleUsersChanged()
        {
            // With no other speakers, the room is left 4 seconds from now unless someone links
            // first.
            _timeToLeaveEmptyRoom = CurrentOtherUsersIds.Count > 0 ? float.MaxValue : Time.time + DelayToLeaveEmptyVoiceChat;
            DispatchRoomUsersChanged();
        }
        
        private static void SetSendingGroup(byte sendGroup)
        {
            _lastSendGroup = sendGroup;
            // The recorder's InterestGroup is the group it transmits on.
            _recorder.InterestGroup = sendGroup;
        }

        private static void SetInterestGroups(params byte[] groups)
        {
            _lastInterestGroups = groups;
            
            if (IsInRoom)
            {
                // Photon applies group changes only inside a room; an empty remove array removes
                // none, so groups joined earlier in this room stay subscribed.
                Instance._voiceConnection.Client.OpChangeGroups(new byte[0], groups);
            }
        }
        
        private static void SetGroupsForVoiceZone(SpecialVoiceZoneData zone, int areaIndex, List<int> nearbyAreas)
        {
            bool isSpeakersAndNearby = zone._mode == SpecialVoiceZoneData.Mode.SpeakersAndNearby;
            // The cast keeps the low 8 bits, for example area 300 becomes 44.
            byte areaIndexByte = (byte)areaIndex;
            _lastAreaGroup = areaIndexByte;
            // Everyone hears group 0, and SpeakersAndNearby adds the nearby areas, so area 5 with
            // neighbours 4 and 6 gives interest groups 0, 4 and 6.
            var groups = new List<byte> { GlobalVoiceGroup };
                
            if (isSpeakersAndNearby)
            {
                groups.AddRange(nearbyAreas.ConvertAll(a => (byte)a));
            }
                
            SetGroupsForVoiceZone(zone, areaIndexByte, groups.ToArray());
        }
        
        private static void SetGroupsForVoiceZone(SpecialVoiceZoneData zone, byte sendGroup, byte[] interestGroups)
        {
            SpecialVoiceZoneData.Mode mode = zone._mode;
            bool isActiveGlobalVoice = UsersModel.HasCurrentGlobalVoiceRole || mode == SpecialVoiceZoneData.Mode.All;
            bool isSpeakersAndNearby = mode == SpecialVoiceZoneData.Mode.SpeakersAndNearby;
            // The global voice role or mode All sends on 0, SpeakersAndNearby sends on the own
            // area, and Speakers sends on 255, so in that mode only role holders reach group 0.
            SetSendingGroup(isActiveGlobalVoice ? GlobalVoiceGroup : isSpeakersAndNearby ? sendGroup : SilentVoiceGroup);
            SetInterestGroups(interestGroups);
        }

        private static void RestoreLastState()
        {
            // Rejoins the room of the last successful join when its name is still set and the
            // client is ready.
            if (string.IsNullOrEmpty(_lastRoomName) == false && IsConnectedAndReady)
            {
                JoinRoom(_lastRoomName, () => { }, () => { });
            }
        }

        private static void SelectMicrophoneIfNotYet()
        {
            if (_wasMicrophoneSelected == false)
            {
                // Windows and iOS players default to the Photon microphone and others to Unity's;
                // if no Photon device is found, no selection is recorded and the next join checks
                // again.
                bool isPhotonPreferred = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.IPhonePlayer;
                _recorder.MicrophoneType = isPhotonPreferred ? Recorder.MicType.Photon : Recorder.MicType.Unity;
                
                if (_recorder.MicrophoneType == Recorder.MicType.Photon && Recorder.PhotonMicrophoneEnumerator.IsSupported)
                {
                    Recorder.PhotonMicrophoneEnumerator.Refresh();
                    
                    if (Recorder.PhotonMicrophoneEnumerator.Count > 0)
                    {
                        SelectPhotonMicrophone(Recorder.PhotonMicrophoneEnumerator.IDAtIndex(0));
                    }
                }
            }
        }

        private static void StartRecording()
        {
            _recorder.StartRecording();
        }

        private static void StopRecording()
        {
            _recorder.StopRecording();
        }
    }
}
