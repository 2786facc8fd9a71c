using System;
using System.Collections.Generic;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using CyveVik.Libs.SerializationLib.Enumerations;
using PrinoNo.AssFramework.Core.Services;
using PrinoNo.CoreLib.Patterns.EventBus;

namespace CyveVik.Core.Services.Chat
{
    /// <summary>
    /// The event's chat: hidden channels (ChannelNames' .hdn prefixes) carry the serialized data between the
    /// clients, visible channels (.vsb prefixes) carry the messages of the chat screen
    /// </summary>
    public class ChatService : BaseMonoService<ChatService>
    {
        #region Static

        public static event Action<VisibleChannelData> OnVisibleChannelAdded = channel => { };
        public static event Action<VisibleChannelData> OnVisibleChannelRemoved = channel => { };
        public static event Action<VisibleChannelData, VisibleMessageData> OnVisibleMessageAdded = (channel, message) => { };
        public static event Action<VisibleChannelData> OnMessagesRemoved = channel => { };
        public static event Action OnSelectedChannelChanged = () => { };
        public static event Action<int> OnWantSendMessage = userId => { };

        public static IEventBusHandling<SerializedData> DataEvents => EventBus;

        private static readonly EventBus<SerializedData> EventBus = new EventBus<SerializedData>();

        private static readonly List<VisibleChannelData> VisibleChannels = new List<VisibleChannelData>();

        private static VisibleChannelData _selectedChannel;

        // FILL: true while the chat client is not connected (CommunicationSystem's keep-connection loop connects it then)
        public static bool NeedToConnect => false;

        #endregion

        //#####################################################

        #region Connection

        public static void Connect()
        {
            // FILL: connect the chat client as the current user (UsersModel.CurrentUserId) and subscribe the shared
            // hidden channels (ChannelNames.ServerSharedPrefix, SessionSharedPrefix, VolatileSharedName)
        }

        public static void Disconnect()
        {
            // FILL: disconnect the chat client and forget the subscribed channels
        }

        #endregion

        //#####################################################

        #region Send Hidden

        public static void SendHiddenPublic(VolatileSerializedData data)
        {
            // FILL: publish the data (SerializedData.Serialize) on the hidden volatile channel of its Level (shared,
            // nearby rooms, room, activity), with SenderUserId set to the current user; the sender receives it too
        }

        public static void SendHiddenPrivate(int userId, VolatilePrivateData data, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // FILL: send the data as a private message to the user, with SenderUserId set to the current user;
            // forceSend and isForcedWhenSendingDataProcess as in SendServerShared
        }

        public static void SendServerShared(ServerSharedData data, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.ServerSharedPrefix; forceSend sends it even
            // when it does not differ from what was sent before, isForcedWhenSendingDataProcess sends it at once even
            // while the data of an earlier send is still on its way (ChatValues.ChatClientMessageLimit)
        }

        public static void SendSessionShared(SessionSharedData data)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.SessionSharedPrefix
        }

        public static void SendServerRoom(ServerRoomData data)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.ServerRoomPrefix + data.RoomId
        }

        public static void SendSessionRoom(SessionRoomData data)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.SessionRoomPrefix + data.RoomId
        }

        public static void SendServerActivity(ServerActivityData data)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.ServerActivityPrefix + data.ActivityId
        }

        public static void SendSessionActivity(SessionActivityData data)
        {
            // FILL: publish the data on the hidden channel of ChannelNames.SessionActivityPrefix + data.ActivityId
        }

        public static void SendUserStoredAsVolatile(UserStoredData data, VolatileLevel level, int? activityId)
        {
            // FILL: publish the user's stored data on the hidden volatile channel of the level (VolatileActivityPrefix +
            // activityId for Activity, the room's / nearby rooms' channels, VolatileSharedName for Shared)
        }

        #endregion

        //#####################################################

        #region Channels

        public static bool IsSubscribedTo(string channelName)
        {
            // FILL: whether the chat client is subscribed to the channel
            return false;
        }

        public static void Subscribe(string channelName)
        {
            // FILL: subscribe the channel (a visible one becomes a visible channel with its history)
        }

        public static void UnsubscribeFrom(string channelName)
        {
            // FILL: unsubscribe the channel (a visible one is removed: OnVisibleChannelRemoved)
        }

        public static void HandleRoomChanged(int roomId, List<int> roomsToObserve)
        {
            // FILL: subscribe the hidden channels of the room and of the rooms to observe (server, session, volatile),
            // the room's visible channel (ChannelNames.VisibleRoomPrefix), and unsubscribe those of the rooms left
        }

        public static void HandleCurrentPlayerRoleChanged()
        {
            // FILL: subscribe the visible channels of the current user's player roles
            // (ChannelNames.VisiblePlayerRolePrefix) and unsubscribe those of the roles taken away
        }

        public static void HandleActivityPrepareRunning(int activityId, List<int> serverDataIds, List<int> sessionDataIds)
        {
            // FILL: subscribe the activity's hidden channels (server, session, volatile activity) for its data ids
        }

        public static void HandleActivityFinish(int activityId)
        {
            // FILL: unsubscribe the activity's hidden channels
        }

        #endregion

        //#####################################################

        #region Visible

        public static List<VisibleChannelData> GetVisibleChannels()
        {
            return VisibleChannels;
        }

        public static VisibleChannelData GetRoomChannelIfPresent()
        {
            // FILL: the visible channel of the current room, if subscribed
            return null;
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
            // FILL: the channel's last messages (at most ChatValues.VisibleNumHistory)
            return new List<VisibleMessageData>();
        }

        public static int GetNumMessages(VisibleChannelData channel)
        {
            // FILL: how many messages of the channel are kept (ChatValues.VisibleNumHistory)
            return 0;
        }

        public static VisibleChannelData GetVisibleChannelForPrivateWith(int userId)
        {
            // FILL: the private visible channel with the user (the one listed, else a new one, not yet listed);
            // its ChannelName is the user's id
            return new VisibleChannelData {ChannelName = userId.ToString()};
        }

        public static void AddVisibleChannelForPrivateIfNotYet(VisibleChannelData channel)
        {
            // FILL: list the private channel if it is not listed yet (OnVisibleChannelAdded)
        }

        public static void CreateCustomVisibleChannel(string visibleName, string avatarAddress, int ownerUserId, int[] userIds)
        {
            // FILL: create a custom visible channel (ChannelNames.VisibleCustomPrefix) with the name shown, subscribe it
            // and make the chosen users subscribe it too
        }

        public static void SendVisible(VisibleChannelData channel, VisibleMessageData message, bool forceSend = false, bool isForcedWhenSendingDataProcess = false)
        {
            // FILL: publish the message on the channel (a private message for a private one), with SenderUserId set to
            // the current user; received messages are kept per channel and told by OnVisibleMessageAdded
        }

        public static void DispatchWantSendMessage(int userId)
        {
            OnWantSendMessage.Invoke(userId);
        }

        #endregion
    }
}
