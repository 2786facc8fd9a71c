/*
 * Runs the Photon Chat client as both the data transport between clients and the backend of the
 * chat screen. Subscriptions are recorded in NumHistoryBySubscribedChannel even while
 * disconnected, and OnConnected subscribes all of them, grouped by history size. The channel sets
 * for room, role and activity are swapped by diffing in SwitchChannels. Every outgoing message
 * passes through Send, which sends it at once or queues it; Update services the client and then
 * drains the queue. Incoming hidden data are deserialized and dispatched on the EventBus, while
 * visible messages are stored per channel and announced through the static events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Chat;
using Photon.Pun;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using CyveVik.Libs.SerializationLib.EnumAttributes;
using CyveVik.Libs.SerializationLib.Enumerations;
using CyveVik.Libs.SerializationLib.Interfaces;
using PrinoNo.AssFramework.Core.Services;
using PrinoNo.CoreLib.Patterns.EventBus;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Services.Chat
{
    /// <summary>
    /// The event's chat: hidden channels (ChannelNames' .hdn prefixes) carry the serialized data between the
    /// clients, visible channels (.vsb prefixes) carry the messages of the chat screen. A stored data has a channel of
    /// its own (prefix, room or activity, data id) whose last message a new subscriber gets; a volatile data goes to
    /// the channel of its level. The data go out at most ChatValues.ChatClientMessageLimit a frame, in order (the
    /// sending data process); while the chat is not connected only the forced ones are kept for later
    /// </summary>
    public class ChatService : BaseMonoService<ChatService>, IChatClientListener
    {
        #region Static

        /// <summary>
        /// Each event starts with an empty handler, so Invoke needs no null check.
        /// </summary>
        public static event Action<VisibleChannelData> OnVisibleChannelAdded = channel => { };
        public static event Action<VisibleChannelData> OnVisibleChannelRemoved = channel => { };
        public static event Action<VisibleChannelData, VisibleMessageData> OnVisibleMessageAdded = (channel, message) => { };
        public static event Action<VisibleChannelData> OnMessagesRemoved = channel => { };
        public static event Action OnSelectedChannelChanged = () => { };
        public static event Action<int> OnWantSendMessage = userId => { };

        /// <summary>
        /// Outside code can only add or remove handlers here; dispatching stays inside this class.
        /// </summary>
        public static IEventBusHandling<SerializedData> DataEvents => EventBus;

        private static readonly EventBus<SerializedData> EventBus = new EventBus<SerializedData>();

        private static readonly List<VisibleChannelData> VisibleChannels = new List<VisibleChannelData>();
        /// <summary>
        /// Each user has one private channel object, created once and reused. This keeps the same
        /// instance in VisibleChannels and in the keys of MessagesByChannel.
        /// </summary>
        private static readonly Dictionary<int, VisibleChannelData> PrivateChannels = new Dictionary<int, VisibleChannelData>();
        private static readonly Dictionary<VisibleChannelData, List<VisibleMessageData>> MessagesByChannel =
            new Dictionary<VisibleChannelData, List<VisibleMessageData>>();

        private static readonly Dictionary<string, int> NumHistoryBySubscribedChannel = new Dictionary<string, int>();
        /// <summary>
        /// These three lists hold the current channel sets, and SwitchChannels diffs new sets
        /// against them.
        /// </summary>
        private static readonly List<string> RoomChannels = new List<string>();
        private static readonly List<string> PlayerRoleChannels = new List<string>();
        private static readonly Dictionary<int, List<string>> ChannelsByActivity = new Dictionary<int, List<string>>();

        /// <summary>
        /// This is a FIFO of deferred sends. Each delegate captures its channel and message, and
        /// forceSend marks the entries kept while disconnected.
        /// </summary>
        private static readonly List<(Func<bool> send, bool forceSend)> DataToSend = new List<(Func<bool>, bool)>();

        private static ChatClient _chatClient;
        private static VisibleChannelData _selectedChannel;
        private static int? _roomId;
        /// <summary>
        /// Counts the messages sent since ProcessDataToSend last reset it, so it can be held under
        /// ChatValues.ChatClientMessageLimit.
        /// </summary>
        private static int _numSentThisFrame;

        public static bool NeedToConnect => _chatClient == null || _chatClient.State != ChatState.ConnectedToFrontEnd;

        private static bool IsConnected => !NeedToConnect;

        #endregion

        //#####################################################

        private void Update()
        {
            // Service lets the client handle network traffic and raise its listener callbacks. The
            // queue is drained after that.
            _chatClient?.Service();

            ProcessDataToSend();
        }

        //#####################################################

        #region Connection

        public static void Connect()
        {
            // Shared channels are recorded first, so OnConnected subscribes to them. Subscribe
            // skips channels already recorded, so calling Connect again adds nothing twice.
            SubscribeSharedChannels();

            // A new client is built only when there is none or it is fully disconnected. A client
            // still connecting is left alone.
            if (_chatClient == null || _chatClient.State == ChatState.Disconnected)
            {
                _chatClient = new ChatClient(Instance);
                // The user id string is the chat user id. OnPrivateMessage relies on this when it
                // reads the two ids from a private channel name.
                _chatClient.Connect(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat,
                    PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion, new AuthenticationValues(UsersModel.CurrentUserIdAsString));
            }
        }

        public static void Disconnect()
        {
            // Every local record is dropped, so the next Connect starts from the shared channels
            // only. The room, role and activity channels must be set again through their handlers.
            _chatClient?.Disconnect();

            NumHistoryBySubscribedChannel.Clear();
            RoomChannels.Clear();
            PlayerRoleChannels.Clear();
            ChannelsByActivity.Clear();
            DataToSend.Clear();
            _roomId = null;

            SelectChannel(null);
            // ToList copies the list, because RemoveVisibleChannel removes from VisibleChannels.
            // Each removal raises OnVisibleChannelRemoved.
            foreach (var channel in VisibleChannels.ToList())
            {
                RemoveVisibleChannel(channel);
            }
            // After this, a later private chat creates fresh channel objects.
            PrivateChannels.Clear();
        }

        private static void SubscribeSharedChannels()
        {
            // There is one channel per data id, from 0 to the enum count minus one. A count of 3,
            // for example, gives the prefix followed by 0, 1 and 2.
            for (int dataId = 0; dataId < EnumModel.GetEnumCount<ServerSharedDataEnumAttribute>(); dataId++)
            {
                Subscribe(ChannelNames.ServerSharedPrefix + dataId);
            }

            for (int dataId = 0; dataId < EnumModel.GetEnumCount<SessionSharedDataEnumAttribute>(); dataId++)
            {
                Subscribe(ChannelNames.SessionSharedPrefix + dataId);
            }

            Subscribe(ChannelNames.VolatileSharedName);
        }

        #endregion

        //#####################################################

        #region Send Hidden

        public static void SendHiddenPublic(VolatileSerializedData data)
        {
            // ActivityId is read only when the data is VolatileActivityData. A null channel name,
            // such as a room level before any room is set, drops the data.
            var channelName = GetVolatileChannelName(data.Level, (data as VolatileActivityData)?.ActivityId);

            if (channelName != null)
            {
                Publish(channelName, SerializeVolatile(data));
            }
        }

        /// <summary>
        /// A private hidden message is addressed by the target's user id as a string.
        /// </summary>
        public static void SendHiddenPrivate(int userId, VolatilePrivateData data, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            SendPrivate(userId.ToString(), SerializeVolatile(data), forceSend, isForcedWhenSendingDataProcess);
        }

        public static void SendServerShared(ServerSharedData data, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // Server-shared data are the only stored data that callers can force.
            Publish(ChannelNames.ServerSharedPrefix + data.DataId, SerializedData.Serialize(data), forceSend, isForcedWhenSendingDataProcess);
        }

        public static void SendSessionShared(SessionSharedData data)
        {
            Publish(ChannelNames.SessionSharedPrefix + data.DataId, SerializedData.Serialize(data));
        }

        public static void SendServerRoom(ServerRoomData data)
        {
            Publish(GetDataChannelName(ChannelNames.ServerRoomPrefix, data.RoomId, data.DataId), SerializedData.Serialize(data));
        }

        public static void SendSessionRoom(SessionRoomData data)
        {
            Publish(GetDataChannelName(ChannelNames.SessionRoomPrefix, data.RoomId, data.DataId), SerializedData.Serialize(data));
        }

        public static void SendServerActivity(ServerActivityData data)
        {
            Publish(GetDataChannelName(ChannelNames.ServerActivityPrefix, data.ActivityId, data.DataId), SerializedData.Serialize(data));
        }

        public static void SendSessionActivity(SessionActivityData data)
        {
            Publish(GetDataChannelName(ChannelNames.SessionActivityPrefix, data.ActivityId, data.DataId), SerializedData.Serialize(data));
        }

        /// <summary>
        /// Stored user data sent this way do not pass through SerializeVolatile. Their sender id
        /// and badge are therefore not stamped here.
        /// </summary>
        public static void SendUserStoredAsVolatile(UserStoredData data, VolatileLevel level, int? activityId)
        {
            var channelName = GetVolatileChannelName(level, activityId);

            if (channelName != null)
            {
                Publish(channelName, SerializedData.Serialize(data));
            }
        }

        //##########################

        private static object[] SerializeVolatile(VolatileSerializedData data)
        {
            // Every volatile message is stamped with my id, and with my badge when it asks for
            // one, right before serializing.
            data.SenderUserId = UsersModel.CurrentUserId;

            if (data is IVolatileNeedSetBadgeData needSetBadgeData)
            {
                needSetBadgeData.SetBadgeData(UsersModel.CurrentBadge);
            }

            return SerializedData.Serialize(data);
        }

        private static void Publish(string channelName, object[] message, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // The lambda reads _chatClient when it runs, so a queued send uses whichever client
            // exists at that time.
            Send(() => _chatClient.PublishMessage(channelName, message), forceSend, isForcedWhenSendingDataProcess);
        }

        private static void SendPrivate(string userId, object[] message, bool forceSend, bool isForcedWhenSendingDataProcess)
        {
            Send(() => _chatClient.SendPrivateMessage(userId, message), forceSend, isForcedWhenSendingDataProcess);
        }

        // Sent now when connected and nothing waits (or when forced past the waiting ones), else waits its turn;
        // while not connected, only a forced send is kept
        private static void Send(Func<bool> send, bool forceSend, bool isForcedWhenSendingDataProcess)
        {
            // Sending now also requires an empty queue, so a new message cannot overtake queued
            // ones.
            var canSendNow = DataToSend.Count == 0 && _numSentThisFrame < ChatValues.ChatClientMessageLimit;

            // The forced flag skips both the queue and the frame limit, but a connection is still
            // needed. With a limit of 10 and 10 already sent this frame, an unforced message
            // waits.
            if (IsConnected && (canSendNow || isForcedWhenSendingDataProcess))
            {
                send();
                _numSentThisFrame++;
            }
            else if (IsConnected || forceSend)
            {
                DataToSend.Add((send, forceSend));
            }
        }

        private static void ProcessDataToSend()
        {
            _numSentThisFrame = 0;

            // Non-forced entries are dropped while disconnected, and forced ones wait for a
            // connection.
            if (!IsConnected)
            {
                DataToSend.RemoveAll(d => !d.forceSend);
                return;
            }

            // The queue drains oldest first, up to the limit each frame. With a limit of 10, a
            // queue of 25 empties over three frames as 10, 10 and 5.
            while (DataToSend.Count > 0 && _numSentThisFrame < ChatValues.ChatClientMessageLimit)
            {
                DataToSend[0].send();
                DataToSend.RemoveAt(0);
                _numSentThisFrame++;
            }
        }

        #endregion

        //#####################################################

        #region Channels

        public static bool IsSubscribedTo(string channelName)
        {
            return NumHistoryBySubscribedChannel.ContainsKey(channelName);
        }

        public static void Subscribe(string channelName)
        {
            if (IsSubscribedTo(channelName)) return;

            var numHistory = GetNumHistory(channelName);
            // The subscription is recorded even when offline, so OnConnected can subscribe it
            // later.
            NumHistoryBySubscribedChannel[channelName] = numHistory;

            if (IsConnected)
            {
                _chatClient.Subscribe(new[] {channelName}, numHistory);
            }

            // A visible channel is added to the list at once, before the server confirms the
            // subscription.
            if (IsVisible(channelName))
            {
                AddVisibleChannel(new VisibleChannelData
                {
                    ChannelName = channelName,
                    VisibleName = GetVisibleName(channelName),
                    IsPublic = true
                });
            }
        }

        public static void UnsubscribeFrom(string channelName)
        {
            // Remove returns false for a channel that is not subscribed, and then nothing else
            // happens.
            if (!NumHistoryBySubscribedChannel.Remove(channelName)) return;

            if (IsConnected)
            {
                _chatClient.Unsubscribe(new[] {channelName});
            }

            // If the channel is visible, it and its stored messages are dropped too.
            var channel = VisibleChannels.Find(c => c.ChannelName == channelName);

            if (channel != null)
            {
                RemoveVisibleChannel(channel);
            }
        }

        public static void HandleRoomChanged(int roomId, List<int> roomsToObserve)
        {
            _roomId = roomId;

            var channelNames = new List<string>();

            // My room comes first, and Distinct stops a room listed twice from giving duplicate
            // names.
            foreach (var observedRoomId in roomsToObserve.Prepend(roomId).Distinct())
            {
                channelNames.AddRange(GetDataChannelNames<ServerRoomDataEnumAttribute>(ChannelNames.ServerRoomPrefix, observedRoomId));
                channelNames.AddRange(GetDataChannelNames<SessionRoomDataEnumAttribute>(ChannelNames.SessionRoomPrefix, observedRoomId));
                // Listening on each observed room's nearby channel receives what those rooms send
                // at the NearbyRooms level.
                channelNames.Add(ChannelNames.VolatileNearbyRoomsPrefix + observedRoomId);
            }

            channelNames.Add(ChannelNames.VolatileRoomPrefix + roomId);
            // The text after VisibleNamePrefix is the room's enum name, which GetVisibleName later
            // shows.
            channelNames.Add(ChannelNames.VisibleRoomPrefix + roomId + ChannelNames.VisibleNamePrefix + EnumModel.GetEnumName<RoomEnumAttribute>(roomId));

            SwitchChannels(RoomChannels, channelNames);
        }

        public static void HandleCurrentPlayerRoleChanged()
        {
            var channelNames = new List<string>();

            // The loop starts at 1, so role id 0 never gets a visible channel.
            for (int playerRoleId = 1; playerRoleId < EnumModel.GetEnumCount<PlayerRoleEnumAttribute>(); playerRoleId++)
            {
                if (UsersModel.HasCurrentPlayerRole(playerRoleId))
                {
                    channelNames.Add(ChannelNames.VisiblePlayerRolePrefix + playerRoleId + ChannelNames.VisibleNamePrefix +
                        EnumModel.GetEnumName<PlayerRoleEnumAttribute>(playerRoleId));
                }
            }

            SwitchChannels(PlayerRoleChannels, channelNames);
        }

        public static void HandleActivityPrepareRunning(int activityId, List<int> serverDataIds, List<int> sessionDataIds)
        {
            // The set holds each server data channel, then each session data channel, then the
            // activity's volatile channel.
            var channelNames = serverDataIds
                .Select(dataId => GetDataChannelName(ChannelNames.ServerActivityPrefix, activityId, dataId))
                .Concat(sessionDataIds.Select(dataId => GetDataChannelName(ChannelNames.SessionActivityPrefix, activityId, dataId)))
                .Append(ChannelNames.VolatileActivityPrefix + activityId)
                .ToList();

            // The list is created on the first prepare. A later prepare for the same activity
            // diffs against it.
            if (!ChannelsByActivity.TryGetValue(activityId, out var activityChannels))
            {
                ChannelsByActivity[activityId] = activityChannels = new List<string>();
            }

            SwitchChannels(activityChannels, channelNames);
        }

        public static void HandleActivityFinish(int activityId)
        {
            if (ChannelsByActivity.TryGetValue(activityId, out var activityChannels))
            {
                // Switching to an empty set unsubscribes every channel of the activity before the
                // entry is removed.
                SwitchChannels(activityChannels, new List<string>());
                ChannelsByActivity.Remove(activityId);
            }
        }

        //##########################

        private static void SwitchChannels(List<string> currentChannelNames, List<string> newChannelNames)
        {
            // Only the channels that are leaving are unsubscribed. Subscribe skips the ones that
            // stay, so their history and messages stay too. Going from {A, B} to {B, C}
            // unsubscribes A, subscribes C and leaves B alone.
            currentChannelNames.Except(newChannelNames).ToList().ForEach(UnsubscribeFrom);
            newChannelNames.ForEach(Subscribe);

            // The caller's list object is refilled rather than replaced, because
            // ChannelsByActivity and the static fields hold that same list.
            currentChannelNames.Clear();
            currentChannelNames.AddRange(newChannelNames);
        }

        // The channel of a room's or an activity's stored data
        private static string GetDataChannelName(string prefix, int id, int dataId) => prefix + id + "." + dataId;

        /// <summary>
        /// For id 4 and an enum of 3 data, the names are the prefix followed by 4.0, 4.1 and 4.2.
        /// </summary>
        private static IEnumerable<string> GetDataChannelNames<T>(string prefix, int id) where T : BaseSerializedDataEnumAttribute, new() =>
            Enumerable.Range(0, EnumModel.GetEnumCount<T>()).Select(dataId => GetDataChannelName(prefix, id, dataId));

        // The volatile channel of a level: of the activity, of my room, of the rooms that observe mine, of everyone
        private static string GetVolatileChannelName(VolatileLevel level, int? activityId)
        {
            switch (level)
            {
                case VolatileLevel.Activity:
                    return ChannelNames.VolatileActivityPrefix + activityId;
                // The room levels need a current room; without one they fall through to null.
                case VolatileLevel.Room when _roomId.HasValue:
                    return ChannelNames.VolatileRoomPrefix + _roomId;
                case VolatileLevel.NearbyRooms when _roomId.HasValue:
                    return ChannelNames.VolatileNearbyRoomsPrefix + _roomId;
                case VolatileLevel.Shared:
                    return ChannelNames.VolatileSharedName;
                default:
                    return null;
            }
        }

        // A visible channel gets its last messages, a stored data's channel its last data, a volatile one nothing
        private static int GetNumHistory(string channelName)
        {
            // A visible channel asks for VisibleNumHistory past messages.
            if (IsVisible(channelName)) return ChatValues.VisibleNumHistory;

            // Hidden volatile channels ask for no history. Other hidden channels ask for the last
            // message, so a new subscriber receives the current stored value.
            return channelName.StartsWith(ChannelNames.VolatilePrefix) ? 0 : 1;
        }

        /// <summary>
        /// Any name without the hidden prefix counts as visible.
        /// </summary>
        private static bool IsVisible(string channelName) => !channelName.StartsWith(ChannelNames.HiddenPrefix);

        private static string GetVisibleName(string channelName)
        {
            var index = channelName.IndexOf(ChannelNames.VisibleNamePrefix, StringComparison.Ordinal);
            // The visible name is everything after the first VisibleNamePrefix, or an empty string
            // when there is no such marker.
            return index >= 0 ? channelName.Substring(index + ChannelNames.VisibleNamePrefix.Length) : string.Empty;
        }

        #endregion

        //#####################################################

        #region Visible

        public static List<VisibleChannelData> GetVisibleChannels()
        {
            // This returns the live list, so callers see later additions and removals.
            return VisibleChannels;
        }

        public static VisibleChannelData GetRoomChannelIfPresent()
        {
            return VisibleChannels.Find(c => c.ChannelName.StartsWith(ChannelNames.VisibleRoomPrefix));
        }

        public static VisibleChannelData GetSelectedChannel()
        {
            return _selectedChannel;
        }

        public static void SelectChannel(VisibleChannelData channel)
        {
            _selectedChannel = channel;

            OnSelectedChannelChanged.Invoke();
        }

        public static List<VisibleMessageData> GetMessages(VisibleChannelData channel)
        {
            // An unknown channel gets a new empty list that is not stored, so adding to it changes
            // nothing here.
            return MessagesByChannel.TryGetValue(channel, out var messages) ? messages : new List<VisibleMessageData>();
        }

        public static int GetNumMessages(VisibleChannelData channel)
        {
            return GetMessages(channel).Count;
        }

        public static VisibleChannelData GetVisibleChannelForPrivateWith(int userId)
        {
            if (!PrivateChannels.TryGetValue(userId, out var channel))
            {
                // A private channel's name is the other user's id, and SendPrivate uses that name
                // as the target.
                PrivateChannels[userId] = channel = new VisibleChannelData {ChannelName = userId.ToString()};
            }

            // The visible name is refreshed from the badge on every call. A missing name becomes
            // an empty string.
            channel.VisibleName = UsersModel.GetBadge(userId).Name ?? string.Empty;
            return channel;
        }

        public static void AddVisibleChannelForPrivateIfNotYet(VisibleChannelData channel)
        {
            if (!VisibleChannels.Contains(channel))
            {
                AddVisibleChannel(channel);
            }
        }

        public static void CreateCustomVisibleChannel(string visibleName, string avatarAddress, int ownerUserId, int[] userIds)
        {
            // The name is built from the custom prefix, the owner id, a dot, the first 8 hex
            // characters of a new Guid, the name prefix and the visible name. The Guid part keeps
            // apart two channels that have the same owner and name.
            var channelName = ChannelNames.VisibleCustomPrefix + ownerUserId + "." + Guid.NewGuid().ToString("N").Substring(0, 8) +
                ChannelNames.VisibleNamePrefix + visibleName;

            Subscribe(channelName);
            // This relies on Subscribe having just added the channel as visible.
            VisibleChannels.Find(c => c.ChannelName == channelName).AvatarAddress = avatarAddress;

            var inviteData = new CustomChannelInviteData {ChannelName = channelName, AvatarAddress = avatarAddress};

            // Invites are sent as forced, so they are kept while disconnected. The creator sends
            // no invite to itself.
            foreach (var userId in userIds.Where(id => id != UsersModel.CurrentUserId))
            {
                SendHiddenPrivate(userId, inviteData, true);
            }
        }

        public static void SendVisible(VisibleChannelData channel, VisibleMessageData message, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // A visible message is stamped with the sender and badge in the same way as hidden
            // volatile data.
            var serializedMessage = SerializeVolatile(message);

            if (channel.IsPublic)
            {
                Publish(channel.ChannelName, serializedMessage, forceSend, isForcedWhenSendingDataProcess);
            }
            else
            {
                SendPrivate(channel.ChannelName, serializedMessage, forceSend, isForcedWhenSendingDataProcess);
            }
        }

        public static void DispatchWantSendMessage(int userId)
        {
            OnWantSendMessage.Invoke(userId);
        }

        //##########################

        // A channel subscribed while none is selected becomes the selected one
        private static void AddVisibleChannel(VisibleChannelData channel)
        {
            VisibleChannels.Add(channel);
            // A newly added channel starts with an empty message list.
            MessagesByChannel[channel] = new List<VisibleMessageData>();

            OnVisibleChannelAdded.Invoke(channel);

            // If no channel is selected, the first one added becomes the selection.
            if (_selectedChannel == null)
            {
                SelectChannel(channel);
            }
        }

        private static void RemoveVisibleChannel(VisibleChannelData channel)
        {
            // The channel is deselected first, so selection listeners run before the removal
            // event.
            if (_selectedChannel == channel)
            {
                SelectChannel(null);
            }

            VisibleChannels.Remove(channel);
            MessagesByChannel.Remove(channel);

            OnVisibleChannelRemoved.Invoke(channel);
        }

        // The oldest messages are dropped when the channel keeps more than ChatValues.VisibleNumHistory
        private static void AddMessage(VisibleChannelData channel, VisibleMessageData message)
        {
            var messages = MessagesByChannel[channel];
            messages.Add(message);

            // Messages are trimmed in batches. With a history of 50 and 10 to remove, for example,
            // the 51st message cuts the list to 41.
            if (messages.Count > ChatValues.VisibleNumHistory)
            {
                messages.RemoveRange(0, ChatValues.NumOldMessagesToRemove);
            }

            OnVisibleMessageAdded.Invoke(channel, message);
        }

        #endregion

        //#####################################################

        #region Receive

        // A volatile data's user stored data go to the models before it
        private static void Dispatch(SerializedData data)
        {
            // Stored user data carried inside a volatile message are dispatched first, skipping
            // nulls. The models then already hold them when the message's own handlers run.
            if (data is IVolatileWithUserStoredData withUserStoredData)
            {
                foreach (var userStoredData in withUserStoredData.GetUserStored().Where(d => d != null))
                {
                    EventBus.Dispatching.Dispatch(userStoredData);
                }
            }

            EventBus.Dispatching.Dispatch(data);
        }

        void IChatClientListener.OnConnected()
        {
            // There is one Subscribe call per history count. Three channels asking for 1 and two
            // asking for 0, for example, make two calls.
            foreach (var channels in NumHistoryBySubscribedChannel.GroupBy(p => p.Value))
            {
                _chatClient.Subscribe(channels.Select(p => p.Key).ToArray(), channels.Key);
            }
        }

        // A visible channel's history comes anew after its subscription
        void IChatClientListener.OnSubscribed(string[] channels, bool[] results)
        {
            // History arrives again after a subscription such as a resubscribe on reconnect.
            // Clearing here keeps messages from being stored twice.
            foreach (var channel in VisibleChannels.Where(c => channels.Contains(c.ChannelName)))
            {
                MessagesByChannel[channel].Clear();
                OnMessagesRemoved.Invoke(channel);
            }
        }

        void IChatClientListener.OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            // Late messages from a channel already unsubscribed are ignored.
            if (!IsSubscribedTo(channelName)) return;

            var channel = VisibleChannels.Find(c => c.ChannelName == channelName);

            // Messages that fail to deserialize are skipped.
            foreach (var data in messages.Select(SerializedData.Deserialize).Where(d => d != null))
            {
                // Data from hidden channels go to the EventBus. On a visible channel, only
                // VisibleMessageData are kept and everything else is ignored.
                if (channel == null)
                {
                    Dispatch(data);
                }
                else if (data is VisibleMessageData message)
                {
                    AddMessage(channel, message);
                }
            }
        }

        // The private channel's name is "sender:target"; the sender gets its message too
        void IChatClientListener.OnPrivateMessage(string sender, object message, string channelName)
        {
            var data = SerializedData.Deserialize(message);

            switch (data)
            {
                case VisibleMessageData visibleMessage:
                    var userIds = channelName.Split(':');
                    var otherUserId = userIds[0] == UsersModel.CurrentUserIdAsString ? userIds[1] : userIds[0];
                    var channel = GetVisibleChannelForPrivateWith(int.Parse(otherUserId));
                    AddVisibleChannelForPrivateIfNotYet(channel);
                    AddMessage(channel, visibleMessage);
                    break;

                case CustomChannelInviteData inviteData:
                    // The invite subscribes me to the custom channel, and the lookup below relies
                    // on it having become visible.
                    Subscribe(inviteData.ChannelName);
                    VisibleChannels.Find(c => c.ChannelName == inviteData.ChannelName).AvatarAddress = inviteData.AvatarAddress;
                    break;

                case null:
                    break;

                default:
                    // Any other private data, such as hidden volatile data, goes to the EventBus.
                    Dispatch(data);
                    break;
            }
        }

        #endregion
    }
}
