/*
 * Connects the client to four remote channels, which are a Photon-based network service, a chat
 * service, a voice service and an HTTP-style server service, and routes event data between them
 * and the local Shared, Rooms, Activities and Users models. Outgoing data goes through the Send
 * methods: each one optionally stamps a version one above the model's current copy, then writes
 * the data to the network store and/or broadcasts it over chat, and server-scoped kinds are also
 * persisted to the server. Incoming data reaches the models through handlers that Init registers
 * once on the chat, network, voice and model event hubs. Connect sets the Photon app version,
 * requests the shared datasets and starts coroutines that reconnect services, refresh server data
 * and sync server time; DisconnectAll tears most of this down. Voice chat sessions are negotiated
 * by exchanging hidden private chat messages that carry a VoiceChatEventKind.
 */
using System;
using System.Collections;
using Photon.Pun;
using UnityEngine;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Rooms;
using CyveVik.Core.Model.Rooms.Data;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Communication.Model.Enumerations;
using PrinoNo.AssFramework.Core.Systems;
using PrinoNo.CoreLib.Utils.UnityBased;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Core.Systems.Communication
{
    public class CommunicationSystem : BaseMonoSystem<CommunicationSystem>
    {
        /// <summary>
        /// Seconds between server time sync requests; TrySyncServerTimeCoroutine keeps retrying at
        /// this pace until the server service reports a synced time.
        /// </summary>
        private const float TrySyncServerTimeInterval = 2.5f;

        /// <summary>
        /// Each event starts with a no-op delegate, so Invoke can be called without a null check:
        /// the anonymous default cannot be unsubscribed from outside. The three "Sent" events fire
        /// locally right after the outgoing request is sent; the Accepted and Rejected events fire
        /// when the other user's answer arrives over chat.
        /// </summary>
        public static event Action<int> OnVoiceProposeSent = _ => { };
        public static event Action<int> OnVoiceProposeAccepted = _ => { };
        public static event Action<int> OnVoiceProposeRejected = _ => { };

        public static event Action<int> OnInviteToVoiceSent  = _ => { };
        public static event Action<int> OnInviteToVoiceAccepted  = _ => { };
        public static event Action<int> OnInviteToVoiceRejected  = _ => { };

        public static event Action<int> OnRequestInviteToVoiceSent  = _ => { };
        public static event Action<int> OnRequestInviteVoiceAccepted  = _ => { };
        public static event Action<int> OnRequestInviteVoiceRejected  = _ => { };

        /// <summary>
        /// These three events report requests that other users made to this client, raised from
        /// VoiceChatEventHandler.
        /// </summary>
        public static event Action<int> OnVoiceProposed  = _ => { };
        public static event Action<int> OnInviteToVoice  = _ => { };
        public static event Action<int> OnInviteToVoiceRequested  = _ => { };

        /// <summary>
        /// Raised only when IsConnecting actually changes value, from KeepConnectionCoroutine or
        /// DisconnectAll.
        /// </summary>
        public static event Action OnConnectingStateChanged = () => { };

        /// <summary>
        /// Raised by the keep-connection loop on the transition from connecting back to fully
        /// connected.
        /// </summary>
        public static event Action OnNeedRestartTracking = () => { };

        /// <summary>
        /// True while the keep-connection loop found at least one of the network, chat or voice
        /// services needing a connection; DisconnectAll forces it back to false.
        /// </summary>
        public static bool IsConnecting { get; private set; }

        /// <summary>
        /// Read fresh on every access, so intervals taken from it follow the latest
        /// EventSettingsData the server delivered.
        /// </summary>
        private static EventSettingsData EventSettings => SharedModel.EventSettings;
        
        /// <summary>
        /// Time.realtimeSinceStartup of the last user ping. It starts at zero, so the first ping
        /// goes out once realtime reaches UserPingDataInterval.
        /// </summary>
        private static float _lastPingUserTime;

        /// <summary>
        /// Never reset, not even by DisconnectAll, so handlers stay registered across reconnects
        /// and are never added twice.
        /// </summary>
        private static bool _wasInit;

        /// <summary>
        /// A non-null handle doubles as the "connected session active" flag that Update checks
        /// before pinging.
        /// </summary>
        private static Coroutine _coroutineKeepConnection;
        private static Coroutine _coroutineRequestServerData;
        /// <summary>
        /// Holds the pending delayed room switch; a new room change stops it and replaces it.
        /// </summary>
        private static Coroutine _coroutineSwitchRoomAndChannels;

        //#####################################################

        private void Update()
        {
            // Pings go out only while the keep-connection coroutine handle is set, that is after
            // Connect and before DisconnectAll stops it.
            if (_coroutineKeepConnection == null) return;

            PingUserIfNeed();
        }

        //#####################################################

        public static void Init()
        {
            // Repeated calls do nothing, because the hubs would otherwise receive duplicate
            // handlers and every message would be processed more than once.
            if (!_wasInit)
            {
                InitNetworkHandlers();
                InitChatHandlers();
                InitVoiceHandlers();
                InitModelsHandlers();

                _wasInit = true;
            }
        }

        public static void Connect()
        {
            // Runs before the keep-connection loop first calls NetworkService.Connect, so Photon
            // connects under the event-specific version and only matches clients that share it.
            UpdatePhotonAppVersion();

            // Each of the five shared datasets is requested with endless retry before the periodic
            // refresh loop starts.
            RequestSharedDataFromServer();

            StartKeepConnection();
            StartRequestServerData();
            StartTrySyncServerTime();
        }

        public static void DisconnectAll()
        {
            // Voice and chat are disconnected first, and networked instances are cleaned before
            // the network connection itself drops. After that the reconnect, refresh and pending
            // room-switch coroutines are stopped, so nothing reconnects behind the caller.
            VoiceService.Disconnect();
            ChatService.Disconnect();
            NetworkService.CleanAllInstantiated();
            NetworkService.Disconnect();

            StopKeepConnection();
            StopRequestServerData();
            StopSwitchRoomAndChannels();
            ChangeConnectingState(false);
        }

        public static void SendExitGame()
        {
            // Broadcasts a shared ExitGameData instance as a hidden public chat message.
            ChatService.SendHiddenPublic(ExitGameData.Instance);
        }

        private static void UpdatePhotonAppVersion()
        {
            // Example: AppVersion "1.4" with EventId 12 gives "1.4_12", so clients of different
            // events or builds end up in separate Photon pools.
            var photonAppVersion = Values.AppVersion + "_" + SharedModel.EventId;
            PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion = photonAppVersion;
        }

        private static void RequestSharedDataFromServer()
        {
            // The dataIds used here, 0 through 4, are the same ids that RequestServerDataCoroutine
            // later polls, with 1 for settings, 2 for video streams, 3 for weather and 4 for
            // special objects.
            RequestSharedUntilSuccess<UniversalServerSharedData>(0);
            RequestSharedUntilSuccess<EventSettingsData>(1);
            RequestSharedUntilSuccess<VideoStreamsData>(2);
            RequestSharedUntilSuccess<WeatherData>(3);
            RequestSharedUntilSuccess<SpecialObjectsData>(4);
        }

        //##########################

        #region Send Data

        public static void SendServerShared<T>(T data, Action onSuccess = null, Action<Exception> onFail = null, bool toIncrementVersion = true, bool forceSend = false, bool isForcedWhenSendingDataProcess = false) where T: ServerSharedData, new()
        {
            // The version is stamped before any send, so chat receivers and the server both see
            // the incremented value. onSuccess and onFail report only the server update, not the
            // chat broadcast.
            IncrementVersionServerSharedIfNeed(data, toIncrementVersion);

            // forceSend and isForcedWhenSendingDataProcess only affect the chat broadcast.
            ChatService.SendServerShared(data, forceSend, isForcedWhenSendingDataProcess);
            ServerService.UpdateEventSharedData(SharedModel.EventId, data, onSuccess, onFail);
        }

        public static void SendSessionShared<T>(T data, bool toIncrementVersion = true) where T : SessionSharedData, new()
        {
            // Session-scoped shared data is only broadcast over chat and is never persisted to the
            // server.
            IncrementVersionSessionSharedIfNeed(data, toIncrementVersion);

            ChatService.SendSessionShared(data);
        }
        
        //####################################################

        public static void SendServerRoom<T>(T data, Action onSuccess = null, Action<Exception> onFail = null, bool toIncrementVersion = true) where T : ServerRoomData, new()
        {
            IncrementVersionServerRoomIfNeed(data, toIncrementVersion);

            // Room data is also written into the network service's stored room state before it is
            // broadcast and persisted, so the local network store holds the new version first.
            NetworkService.UpdateServerRoomStored(data); 
            ChatService.SendServerRoom(data);
            ServerService.UpdateEventRoomData(SharedModel.EventId, data, onSuccess, onFail);
        }

        public static void SendSessionRoom<T>(T data, bool toIncrementVersion = true) where T : SessionRoomData, new()
        {
            IncrementVersionSessionRoomIfNeed(data, toIncrementVersion);

            // Session room data updates the network store and chat but skips the server.
            NetworkService.UpdateSessionRoomStored(data); 
            ChatService.SendSessionRoom(data);
        }
        
        //####################################################

        public static void SendServerActivity<T>(T data, Action onSuccess = null, Action<Exception> onFail = null, bool toIncrementVersion = true) where T : ServerActivityData, new()
        {
            IncrementVersionServerActivityIfNeed(data, toIncrementVersion);

            // Activity data is not written to the network store: it only goes out over chat and,
            // for the server-scoped kind, to the server.
            ChatService.SendServerActivity(data);
            ServerService.UpdateEventActivityData(SharedModel.EventId, data, onSuccess, onFail);
        }

        public static void SendSessionActivity<T>(T data, bool toIncrementVersion = true) where T : SessionActivityData, new()
        {
            IncrementVersionSessionActivityIfNeed(data, toIncrementVersion);

            ChatService.SendSessionActivity(data);
        }
        
        //####################################################
        
        public static void SendServerUser<T>(T data, int activityId, Action onSuccess = null, Action<Exception> onFail = null, bool toIncrementVersion = true, bool fixUserId = true) where T : ServerUserData, new()
        {
            // The activity overload forces VolatileLevel.Activity and passes activityId, so the
            // chat send can scope delivery to that activity.
            SendServerUser(data, VolatileLevel.Activity, onSuccess, onFail, toIncrementVersion, fixUserId, activityId);
        }
        
        public static void SendServerUser<T>(T data, VolatileLevel level = VolatileLevel.NearbyRooms, Action onSuccess = null, Action<Exception> onFail = null, bool toIncrementVersion = true,  bool fixUserId = true, int? activityId = null) where T : ServerUserData, new()
        {
            // The user id is fixed before the version is incremented, so the version lookup uses
            // the current user's entry and not whatever id the caller left in the data.
            FixUserIdIfNeed(data, fixUserId);
            IncrementVersionServerUserIfNeed(data, toIncrementVersion);

            NetworkService.UpdateServerUserStored(data, false);
            // User data is broadcast as volatile at the requested level, NearbyRooms by default,
            // rather than to everyone.
            ChatService.SendUserStoredAsVolatile(data, level, activityId);
            ServerService.UpdateEventUserData(SharedModel.EventId, data, onSuccess, onFail);
        }
        
        public static void SendSessionUser<T>(T data, int activityId, bool toIncrementVersion = true, bool fixUserId = true) where T : SessionUserData, new()
        {
            SendSessionUser(data, VolatileLevel.Activity, toIncrementVersion, fixUserId, activityId);
        }

        public static void SendSessionUser<T>(T data, VolatileLevel level = VolatileLevel.NearbyRooms, bool toIncrementVersion = true, bool fixUserId = true, int? activityId = null) where T : SessionUserData, new()
        {
            FixUserIdIfNeed(data, fixUserId);
            IncrementVersionSessionUserIfNeed(data, toIncrementVersion);

            // Session user data goes to the network store and chat only; nothing is sent to the
            // server.
            NetworkService.UpdateSessionUserStored(data, false);
            ChatService.SendUserStoredAsVolatile(data, level, activityId);
        }
        
        //##################################################
        
        private static void IncrementVersionServerSharedIfNeed<T>(T data, bool toIncrementVersion) where T : ServerSharedData, new()
        {
            // The new version is the local model's stored version plus one. For example, a stored
            // version of 4 makes the outgoing data version 5. GetOrInitServer creates the entry
            // when none exists, so a first send still gets a version.
            if (toIncrementVersion)
                data.Version = SharedModel.GetOrInitServer<T>(data.DataId).Version + 1;
        }
        
        private static void IncrementVersionSessionSharedIfNeed<T>(T data, bool toIncrementVersion) where T : SessionSharedData, new()
        {
            if (toIncrementVersion)
                data.Version = SharedModel.GetOrInitSession<T>(data.DataId).Version + 1;
        }

        private static void IncrementVersionServerRoomIfNeed<T>(T data, bool toIncrementVersion) where T : ServerRoomData, new()
        {
            // Room versions are tracked per room id and data id, so the same data id in two rooms
            // counts up independently.
            if (toIncrementVersion)
                data.Version = RoomsModel.GetOrInitServer<T>(data.RoomId, data.DataId).Version + 1;
        }
        
        private static void IncrementVersionSessionRoomIfNeed<T>(T data, bool toIncrementVersion) where T : SessionRoomData, new()
        {
            if (toIncrementVersion)
                data.Version = RoomsModel.GetOrInitSession<T>(data.RoomId, data.DataId).Version + 1;
        }

        private static void IncrementVersionServerActivityIfNeed<T>(T data, bool toIncrementVersion) where T : ServerActivityData, new()
        {
            // Activity versions are keyed by activity id and data id, in the same way as rooms.
            if (toIncrementVersion)
                data.Version = ActivitiesModel.GetOrInitServer<T>(data.ActivityId, data.DataId).Version + 1;
        }
        
        private static void IncrementVersionSessionActivityIfNeed<T>(T data, bool toIncrementVersion) where T : SessionActivityData, new()
        {
            if (toIncrementVersion)
                data.Version = ActivitiesModel.GetOrInitSession<T>(data.ActivityId, data.DataId).Version + 1;
        }
        
        private static void IncrementVersionServerUserIfNeed<T>(T data, bool toIncrementVersion) where T : ServerUserData, new()
        {
            // User versions are keyed by user id and data id, and the user id was already
            // overwritten by FixUserIdIfNeed when that flag is set.
            if (toIncrementVersion)
                data.Version = UsersModel.GetOrInitServer<T>(data.UserId, data.DataId).Version + 1;
        }
        
        private static void IncrementVersionSessionUserIfNeed<T>(T data, bool toIncrementVersion) where T : SessionUserData, new()
        {
            if (toIncrementVersion)
                data.Version = UsersModel.GetOrInitSession<T>(data.UserId, data.DataId).Version + 1;
        }
        
        private static void FixUserIdIfNeed(UserStoredData data, bool fixUserIdIfNeed)
        {
            // When the flag is set, the data always goes out under the current user's id, whatever
            // UserId the caller put in.
            if (fixUserIdIfNeed)
                data.UserId = UsersModel.CurrentUserId;
        }

        #endregion

        //#####################################################
        
        #region Request Data

        public static void RequestShared<T>(int dataId, Action<Exception> onFail = null) where T : ServerSharedData, new()
        {
            // Single-shot request whose result goes to SharedModel.Handle; a failure only reaches
            // onFail, with no retry.
            ServerService.RequestEventSharedData<T>(SharedModel.EventId, dataId, SharedModel.Handle, onFail);
        }

        public static void RequestRoom<T>(int roomId, int dataId, Action<Exception> onFail = null) where T : ServerRoomData, new()
        {
            ServerService.RequestEventRoomData<T>(SharedModel.EventId, roomId, dataId, RoomsModel.Handle, onFail);
        }
        
        public static void RequestActivity<T>(int activityId, int dataId, Action<Exception> onFail = null) where T : ServerActivityData, new()
        {
            ServerService.RequestEventActivityData<T>(SharedModel.EventId, activityId, dataId, ActivitiesModel.Handle, onFail);
        }
        
        public static void RequestUser<T>(int userId, int dataId, Action<Exception> onFail = null) where T : ServerUserData, new()
        {
            ServerService.RequestEventUserData<T>(SharedModel.EventId, userId, dataId, UsersModel.Handle, onFail);
        }
        
        /// <summary>
        /// On failure the error is passed to HandleServerError and the same request is scheduled
        /// again after tryingInterval seconds on this instance. This repeats with no limit until a
        /// request succeeds, and every retry schedules the next one.
        /// </summary>
        public static void RequestSharedUntilSuccess<T>(int dataId, float tryingInterval = 3f) where T : ServerSharedData, new()
        {
            ServerService.RequestEventSharedData<T>(SharedModel.EventId, dataId, SharedModel.Handle,
                e =>
                {
                    HandleServerError(e);
                    CoroutinesUtil.CallAfter(tryingInterval, Instance, () => RequestSharedUntilSuccess<T>(dataId, tryingInterval));
                });
        }

        /// <summary>
        /// The same retry loop as for shared data, with results handled by RoomsModel.
        /// </summary>
        public static void RequestRoomUntilSuccess<T>(int roomId, int dataId, float tryingInterval = 3f) where T : ServerRoomData, new()
        {
            ServerService.RequestEventRoomData<T>(SharedModel.EventId, roomId, dataId, RoomsModel.Handle,
                e =>
                {
                    HandleServerError(e);
                    CoroutinesUtil.CallAfter(tryingInterval, Instance, () => RequestRoomUntilSuccess<T>(roomId, dataId, tryingInterval));
                });
        }
        
        /// <summary>
        /// The same retry loop, with results handled by ActivitiesModel.
        /// </summary>
        public static void RequestActivityUntilSuccess<T>(int activityId, int dataId, float tryingInterval = 3f) where T : ServerActivityData, new()
        {
            ServerService.RequestEventActivityData<T>(SharedModel.EventId, activityId, dataId, ActivitiesModel.Handle,
                e =>
                {
                    HandleServerError(e);
                    CoroutinesUtil.CallAfter(tryingInterval, Instance, () => RequestActivityUntilSuccess<T>(activityId, dataId, tryingInterval));
                });
        }
        
        /// <summary>
        /// The same retry loop, with results handled by UsersModel.
        /// </summary>
        public static void RequestUserUntilSuccess<T>(int userId, int dataId, float tryingInterval = 3f) where T : ServerUserData, new()
        {
            ServerService.RequestEventUserData<T>(SharedModel.EventId, userId, dataId, UsersModel.Handle,
                e =>
                {
                    HandleServerError(e);
                    CoroutinesUtil.CallAfter(tryingInterval, Instance, () => RequestUserUntilSuccess<T>(userId, dataId, tryingInterval));
                });
        }

        private static void HandleServerError(Exception exception)
        {
        }

        #endregion

        #region Voice Chat

        //##########################

        public static void ProposeVoice(int otherUserId)
        {
            // Propose flow: this user proposes, the other accepts, and this proposer then creates
            // a fresh voice room and sends the accepter a join command.
            SendVoiceChatEventData(otherUserId, VoiceChatEventKind.Propose);

            OnVoiceProposeSent.Invoke(otherUserId);
        }

        public static void AcceptVoicePropose(int proposerUserId)
        {
            // Accept and reject replies only send the chat message; the local outcome events fire
            // on the proposer's side when the reply arrives.
            SendVoiceChatEventData(proposerUserId, VoiceChatEventKind.ProposeAccepted);
        }

        public static void RejectedVoicePropose(int proposerUserId)
        {
            SendVoiceChatEventData(proposerUserId, VoiceChatEventKind.ProposeRejected);
        }

        //##########################

        public static void InviteToVoice(int otherUserId)
        {
            // Invite flow: the inviter is expected to already be in a voice room, and on
            // acceptance sends its current room name back as a join command.
            SendVoiceChatEventData(otherUserId, VoiceChatEventKind.Invite);

            OnInviteToVoiceSent.Invoke(otherUserId);
        }

        public static void AcceptInviteToVoice(int inviterUserId)
        {
            SendVoiceChatEventData(inviterUserId, VoiceChatEventKind.InviteAccepted);
        }

        public static void RejectedInviteToVoice(int inviterUserId)
        {
            SendVoiceChatEventData(inviterUserId, VoiceChatEventKind.InviteRejected);
        }

        //##########################

        public static void RequestInviteToVoice(int otherUserId)
        {
            // Request-invite flow: the requester asks, and the other user answers with the name of
            // the room they are in, if any.
            SendVoiceChatEventData(otherUserId, VoiceChatEventKind.RequestInvite);

            OnRequestInviteToVoiceSent.Invoke(otherUserId);
        }

        public static void AcceptRequestInviteToVoice(int requesterUserId)
        {
            var currentRoomName = VoiceService.CurrentRoomName;

            // With no current voice room nothing is sent at all, so the requester receives neither
            // an acceptance nor a rejection.
            if (!string.IsNullOrEmpty(currentRoomName))
            {
                // The room name travels with the acceptance so the requester can join directly,
                // without a further join command.
                SendVoiceChatEventData(requesterUserId, VoiceChatEventKind.RequestInviteAccepted, currentRoomName);
            }
        }

        public static void RejectedRequestInviteToVoice(int requesterUserId)
        {
            SendVoiceChatEventData(requesterUserId, VoiceChatEventKind.RequestInviteRejected);
        }

        //##########################

        private static void DispatchVoiceProposeAccepted(int otherUserId)
        {
            OnVoiceProposeAccepted.Invoke(otherUserId);
        }

        private static void DispatchVoiceProposeRejected(int otherUserId)
        {
            OnVoiceProposeRejected.Invoke(otherUserId);
        }

        private static void DispatchInviteToVoiceAccepted(int otherUserId)
        {
            OnInviteToVoiceAccepted.Invoke(otherUserId);
        }

        private static void DispatchInviteToVoiceRejected(int otherUserId)
        {
            OnInviteToVoiceRejected.Invoke(otherUserId);
        }

        private static void DispatchRequestInviteVoiceAccepted(int otherUserId)
        {
            OnRequestInviteVoiceAccepted.Invoke(otherUserId);
        }

        private static void DispatchRequestInviteVoiceRejected(int otherUserId)
        {
            OnRequestInviteVoiceRejected.Invoke(otherUserId);
        }

        private static void DispatchVoiceProposed(int otherUserId)
        {
            OnVoiceProposed.Invoke(otherUserId);
        }

        private static void DispatchInviteToVoice(int otherUserId)
        {
            OnInviteToVoice.Invoke(otherUserId);
        }

        private static void DispatchInviteToVoiceRequested(int otherUserId)
        {
            OnInviteToVoiceRequested.Invoke(otherUserId);
        }

        //##########################

        private static void SendVoiceChatEventData(int otherUserId, VoiceChatEventKind eventKind, string roomName = "")
        {
            // RoomName stays empty for the kinds that do not name a room; only join commands and
            // request-invite acceptances fill it.
            var eventData = new VoiceChatEventData
            {
                EventKind = eventKind,
                RoomName = roomName
            };

            // Sent as a hidden private message, so only the target user's VoiceChatEventHandler
            // sees it.
            ChatService.SendHiddenPrivate(otherUserId, eventData);
        }

        #endregion
        #region Handlers

        //##########################
        // Private

        private static void PlayerRoleDataHandler(PlayerRoleData data)
        {
            // Only a role change of the current user makes chat react; role data of other users is
            // ignored here.
            if (data.UserId == UsersModel.CurrentUserId)
                ChatService.HandleCurrentPlayerRoleChanged();
        }

        private static void PlayerRoleCommandHandler(PlayerRoleCommandData data)
        {
            // A sender may change their own roles, and Admin or PlayerRolesAdmin holders may
            // change anyone's roles.
            var isSenderAllowed = data.SenderUserId == data.UserId
                || UsersModel.HasPlayerRole(data.SenderUserId, PlayerRoleIds.Admin)
                || UsersModel.HasPlayerRole(data.SenderUserId, PlayerRoleIds.PlayerRolesAdmin);

            // The change is applied only on the target user's own client, which then rebroadcasts
            // the new mask as its session role data with a bumped version.
            if (UsersModel.CurrentUserId == data.UserId && isSenderAllowed)
            {
                UsersModel.CurrentPlayerRole.Mask = data.PlayerRolesMask;

                SendSessionUser(UsersModel.CurrentPlayerRole);
            }
        }

        private static void SearchRequestHandler(SearchRequestData data)
        {
            if (IsCurrentUserSuitable(data))
            {
                // The reply echoes the search text and role id, so the searcher can match it to
                // the query it sent.
                var searchResponseData = new SearchResponseData {PlayerRoleData = UsersModel.CurrentPlayerRole, SearchText = data.SearchText, SearchRoleId = data.SearchRoleId};

                ChatService.SendHiddenPrivate(data.SenderUserId, searchResponseData);
            }
        }
        
        private static void BadgeRequestHandler(BadgeRequestData data)
        {
            // Badge requests are answered only when another user sent them, never for the current
            // user's own request.
            if (!UsersModel.IsSenderCurrentUser(data))
            {
                ChatService.SendHiddenPrivate(data.SenderUserId, BadgeResponseData.Instance);
            }
        }

        private static bool IsCurrentUserSuitable(SearchRequestData data)
        {
            // A positive SearchRoleId makes this a role search, and the search text is ignored.
            if (data.SearchRoleId > 0)
            {
                return UsersModel.HasCurrentPlayerRole(data.SearchRoleId);
            }

            // The text search trims the query and prefix-matches it, ignoring case, against the
            // first two space-separated words of the badge name. For example, name "Ann Lee" and
            // query " le" give "le", which matches "Lee". An empty query matches every user
            // because StartsWith with an empty string is true.
            var searchText = data.SearchText.Trim();
            var names = UsersModel.CurrentBadge.Name.Split(' ');
            var name0 = names.Length > 0 ? names[0] : string.Empty;
            var name1 = names.Length > 1 ? names[1] : string.Empty;

            return name0.StartsWith(searchText, StringComparison.OrdinalIgnoreCase) || name1.StartsWith(searchText, StringComparison.OrdinalIgnoreCase);
        }

        //##########################
        // Model

        public static void HandleAreaChanged(int areaIndex, System.Collections.Generic.List<int> nearbyAreas)
        {
            // An area change keeps the current room id and publishes only the new area index.
            UpgradeCurrentUser(UsersModel.CurrentRoomArea.RoomId, areaIndex);

            // Network and voice switch their areas at once; chat is not told about area changes.
            NetworkService.HandleAreaChanged(nearbyAreas);
            VoiceService.HandleAreaChanged(areaIndex, nearbyAreas);
        }

        public static void HandleRoomChanged(int roomId, System.Collections.Generic.List<int> roomsToObserve, int areaIndex, System.Collections.Generic.List<int> nearbyAreas)
        {
            // The user's location and voice are updated immediately, while chat and network
            // channels switch only after a configured delay.
            UpgradeCurrentUser(roomId, areaIndex);

            VoiceService.HandleRoomChanged(roomId, areaIndex, nearbyAreas);

            StartSwitchRoomAndChannels(roomId, roomsToObserve, areaIndex, nearbyAreas);
        }

        private static void UpgradeCurrentUser(int roomId, int areaIndex)
        {
            UsersModel.CurrentRoomArea.RoomId = roomId;
            UsersModel.CurrentRoomArea.AreaIndex = areaIndex;

            SendSessionUser(UsersModel.CurrentRoomArea);
        }

        private static void StartSwitchRoomAndChannels(int roomId, System.Collections.Generic.List<int> roomsToObserve, int areaIndex, System.Collections.Generic.List<int> nearbyAreas)
        {
            // Stopping first means a burst of room changes applies only the last one after the
            // delay.
            StopSwitchRoomAndChannels();

            _coroutineSwitchRoomAndChannels = Instance.StartCoroutine(SwitchRoomAndChannelsCoroutine(roomId, roomsToObserve, areaIndex, nearbyAreas));
        }

        private static void StopSwitchRoomAndChannels()
        {
            CoroutinesUtil.StopIfNotNull(ref _coroutineSwitchRoomAndChannels, Instance);
        }

        private static IEnumerator SwitchRoomAndChannelsCoroutine(int roomId, System.Collections.Generic.List<int> roomsToObserve, int areaIndex, System.Collections.Generic.List<int> nearbyAreas)
        {
            // The delay is read from EventSettings when the coroutine starts.
            yield return new WaitForSeconds(EventSettings.DelayBeforeSwitchRoomAndChannels);
            
            ChatService.HandleRoomChanged(roomId, roomsToObserve);
            NetworkService.HandleRoomChanged(roomId, nearbyAreas);

            // The handle is cleared on completion, so a later stop does not act on a finished
            // coroutine.
            _coroutineSwitchRoomAndChannels = null;
        }

        //##########################
        // Voice Chat

        private static void VoiceRoomJoinedHandler(string voiceRoomName)
        {
            // Joining a voice room publishes its name in the current user's session voice chat
            // data.
            UpdateUserVoiceChatData(voiceRoomName);
        }

        private static void VoiceRoomLeaveHandler()
        {
            // Leaving publishes an empty name, which marks the user as outside any voice room.
            UpdateUserVoiceChatData(string.Empty);
        }

        private static void VoiceChatEventHandler(VoiceChatEventData data)
        {
            // Messages that this same user sent are ignored.
            if (UsersModel.IsSenderCurrentUser(data)) return;

            switch (data.EventKind)
            {
                //####################
                case VoiceChatEventKind.Propose:
                    DispatchVoiceProposed(data.SenderUserId);
                    break;
                
                case VoiceChatEventKind.ProposeAccepted:
                    HandleVoiceProposeAccepted(data.SenderUserId);
                    break;
                
                case VoiceChatEventKind.ProposeRejected:
                    DispatchVoiceProposeRejected(data.SenderUserId);
                    break;
                //####################
                case VoiceChatEventKind.Invite:
                    DispatchInviteToVoice(data.SenderUserId);
                    break;
                
                case VoiceChatEventKind.InviteAccepted:
                    // The inviter answers an acceptance by telling the invitee to join the room
                    // the inviter is currently in.
                    SendVoiceChatEventData(data.SenderUserId, VoiceChatEventKind.JoinRoomCommand, VoiceService.CurrentRoomName);
                    DispatchInviteToVoiceAccepted(data.SenderUserId);
                    break;
                
                case VoiceChatEventKind.InviteRejected:
                    DispatchInviteToVoiceRejected(data.SenderUserId);
                    break;
                //####################
                case VoiceChatEventKind.RequestInvite:
                    DispatchInviteToVoiceRequested(data.SenderUserId);
                    break;
                
                case VoiceChatEventKind.RequestInviteAccepted:
                case VoiceChatEventKind.RequestInviteRejected:
                    HandleRequestInviteAcceptedOrRejected(data);
                    break;
                //####################
                case VoiceChatEventKind.JoinRoomCommand:
                    JoinVoiceChat(data);
                    break;

                default:
                    // An unknown kind throws, so a newly added VoiceChatEventKind needs a case
                    // here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void HandleVoiceProposeAccepted(int otherUserId)
        {
            // The proposer creates a new room name, joins that room, and only after the join
            // succeeds tells the accepter to join it too. A failed join sends nothing.
            var roomName = VoiceService.GenerateVoiceChatName();

            VoiceService.JoinVoiceChat(roomName, 
                () => 
                {
                    SendVoiceChatEventData(otherUserId, VoiceChatEventKind.JoinRoomCommand, roomName);
                }, 
                () => 
                {
                });
            
            // The accepted event fires right away and does not wait for the join to finish.
            DispatchVoiceProposeAccepted(otherUserId);
        }

        private static void HandleRequestInviteAcceptedOrRejected(VoiceChatEventData data)
        {
            // An acceptance carries the accepter's room name, which is joined directly.
            if (data.EventKind == VoiceChatEventKind.RequestInviteAccepted)
            {
                JoinVoiceChat(data);
                DispatchRequestInviteVoiceAccepted(data.SenderUserId);
            }
            else
            {
                DispatchRequestInviteVoiceRejected(data.SenderUserId);
            }
        }

        private static void UpdateUserVoiceChatData(string voiceChatName)
        {
            // Mutates the current user's voice chat record in place and then sends it with an
            // incremented version.
            var voiceChatData = UsersModel.CurrentVoiceChatData;
            voiceChatData.VoiceChatName = voiceChatName;

            SendSessionUser(voiceChatData);
        }

        private static void JoinVoiceChat(VoiceChatEventData data)
        {
            // Joins the room named in the message, with empty success and failure callbacks.
            VoiceService.JoinVoiceChat(data.RoomName,
                () =>
                {
                },
                () =>
                {
                });
        }

        #endregion

        #region Handlers Set

        private static void InitNetworkHandlers()
        {
            // The network service only delivers room and user data to the models; shared and
            // activity data arrive through chat alone.
            NetworkService.DataEvents.AddAbstractHandler<ServerRoomData>(RoomsModel.Handle);
            NetworkService.DataEvents.AddAbstractHandler<SessionRoomData>(RoomsModel.Handle);
            NetworkService.DataEvents.AddAbstractHandler<ServerUserData>(UsersModel.Handle);
            NetworkService.DataEvents.AddAbstractHandler<SessionUserData>(UsersModel.Handle);
        }

        private static void InitChatHandlers()
        {
            // Each data category is registered once for its server and once for its session base
            // type, so every derived kind reaches the owning model's Handle.
            ChatService.DataEvents.AddAbstractHandler<ServerSharedData>(SharedModel.Handle);
            ChatService.DataEvents.AddAbstractHandler<SessionSharedData>(SharedModel.Handle);
            
            ChatService.DataEvents.AddAbstractHandler<ServerRoomData>(RoomsModel.Handle);
            ChatService.DataEvents.AddAbstractHandler<SessionRoomData>(RoomsModel.Handle);
            
            ChatService.DataEvents.AddAbstractHandler<ServerActivityData>(ActivitiesModel.Handle);
            ChatService.DataEvents.AddAbstractHandler<SessionActivityData>(ActivitiesModel.Handle);
            
            ChatService.DataEvents.AddAbstractHandler<ServerUserData>(UsersModel.Handle);
            ChatService.DataEvents.AddAbstractHandler<SessionUserData>(UsersModel.Handle);

            // These typed handlers cover role commands, searches, voice negotiation and badge
            // requests.
            ChatService.DataEvents.AddHandler<PlayerRoleCommandData>(PlayerRoleCommandHandler);
            ChatService.DataEvents.AddHandler<SearchRequestData>(SearchRequestHandler);
            ChatService.DataEvents.AddHandler<VoiceChatEventData>(VoiceChatEventHandler);
            ChatService.DataEvents.AddHandler<BadgeRequestData>(BadgeRequestHandler);
        }

        private static void InitVoiceHandlers()
        {
            // Voice room joins and leaves are mirrored into the current user's published voice
            // chat data.
            VoiceService.OnRoomJoined += VoiceRoomJoinedHandler;
            VoiceService.OnRoomLeave += VoiceRoomLeaveHandler;
        }
        
        private static void InitModelsHandlers()
        {
            // Role changes seen by the users model, whether local or remote, are passed on to
            // PlayerRoleDataHandler.
            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleDataHandler);
        }

        //##########################

        private static void PingUserIfNeed()
        {
            // Example: with an interval of 5 and a last ping at 10, the next ping goes out on the
            // first frame where realtime is at least 15. The interval is reread every frame.
            if (Time.realtimeSinceStartup >= _lastPingUserTime + EventSettings.UserPingDataInterval)
            {
                _lastPingUserTime = Time.realtimeSinceStartup;
                
                // Bundles the current user's seven state records into one broadcast, so other
                // clients get a full snapshot on each ping.
                var data = new UserPingData
                {
                    UniversalSession = UsersModel.CurrentUniversalSession,
                    Badge = UsersModel.CurrentBadge,
                    PlayerRole = UsersModel.CurrentPlayerRole,
                    Avatar = UsersModel.CurrentAvatar,
                    Sit = UsersModel.CurrentSitData,
                    RoomArea = UsersModel.CurrentRoomArea,
                    VoiceChat = UsersModel.CurrentVoiceChatData
                };
                
                ChatService.SendHiddenPublic(data);
            }
        }

        #endregion

        #region Connection

        private static void StartKeepConnection()
        {
            _coroutineKeepConnection = Instance.StartCoroutine(KeepConnectionCoroutine());
        }

        private static void StartRequestServerData()
        {
            _coroutineRequestServerData = Instance.StartCoroutine(RequestServerDataCoroutine());
        }
        
        private static void StartTrySyncServerTime()
        {
            // The time sync coroutine's handle is not kept; the coroutine ends on its own once
            // sync succeeds.
            Instance.StartCoroutine(TrySyncServerTimeCoroutine());
        }

        private static void StopKeepConnection()
        {
            CoroutinesUtil.StopIfNotNull(ref _coroutineKeepConnection, Instance);
        }

        private static void StopRequestServerData()
        {
            CoroutinesUtil.StopIfNotNull(ref _coroutineRequestServerData, Instance);
        }

        private static void ChangeConnectingState(bool isConnecting)
        {
            IsConnecting = isConnecting;
            
            TryCatchUtil.TryInvoke(OnConnectingStateChanged);
        }

        private static IEnumerator KeepConnectionCoroutine()
        {
            while (true)
            {
                // needToConnect is sampled before any connect call, so IsConnecting reflects the
                // state at the start of this iteration.
                var needToConnect = NetworkService.NeedToConnect || ChatService.NeedToConnect || VoiceService.NeedToConnect;

                // At most one service is connected per iteration, in the order network, chat,
                // voice. If all three are down, recovering takes at least three iterations.
                if (NetworkService.NeedToConnect)
                {
                    NetworkService.Connect();
                }
                else if (ChatService.NeedToConnect)
                {
                    ChatService.Connect();
                }
                else if (VoiceService.NeedToConnect)
                {
                    VoiceService.Connect();
                }

                // Listeners are notified only on a transition, and the restart-tracking event
                // fires only when the loop moves from connecting to connected.
                if (IsConnecting != needToConnect)
                {
                    ChangeConnectingState(needToConnect);

                    if (!IsConnecting)
                    {
                        TryCatchUtil.TryInvoke(OnNeedRestartTracking);
                    }
                }

                // The wait between iterations comes from EventSettings and is reread on every
                // loop.
                yield return EventSettings.KeepConnectionWait;
            }
        }

        private static IEnumerator TrySyncServerTimeCoroutine()
        {
            // Sync requests repeat every 2.5 seconds until the server service reports that time
            // was synced.
            while (!ServerService.WasServerTimeSynced)
            {
                ServerService.RequestServerTimeSync();
                yield return new WaitForSeconds(TrySyncServerTimeInterval);
            }
        }

        private static IEnumerator RequestServerDataCoroutine()
        {
            // Because the counter starts at zero, every dataset is requested on the first
            // iteration, since zero is divisible by 3, 11 and 23.
            var counter = 0;

            while (counter < int.MaxValue)
            {
                // Video streams are refreshed on every iteration, special objects every 3rd, event
                // settings every 11th and weather every 23rd. For example, iteration 33 requests
                // video, special objects and settings, because 33 is divisible by 3 and 11 but not
                // by 23.
                ServerService.RequestEventSharedData<VideoStreamsData>(SharedModel.EventId, 2, SharedModel.Handle, HandleServerError);
             
                if (counter % 3 == 0)
                    ServerService.RequestEventSharedData<SpecialObjectsData>(SharedModel.EventId, 4, SharedModel.Handle, HandleServerError);
                
                if (counter % 11 == 0)
                    ServerService.RequestEventSharedData<EventSettingsData>(SharedModel.EventId, 1, SharedModel.Handle, HandleServerError);

                if (counter % 23 == 0)
                    ServerService.RequestEventSharedData<WeatherData>(SharedModel.EventId, 3, SharedModel.Handle, HandleServerError);

                // The loop ends once the counter reaches int.MaxValue, which keeps the increment
                // from overflowing.
                counter++;

                // The interval is reread each iteration, so a server change to
                // RequestServerDataInterval changes the polling pace.
                yield return new WaitForSeconds(EventSettings.RequestServerDataInterval);
            }
        }

        #endregion
    }
}
