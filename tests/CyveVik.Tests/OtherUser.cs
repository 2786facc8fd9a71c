using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using Photon.Chat;
using Photon.Pun;

namespace CyveVik.Tests
{
    // Another user's chat client beside the Player's game (of the game's version unless given), subscribed with that much
    // of the channels' history: it keeps what it receives and answers a search by its name as the game's client does.
    internal sealed class OtherUser : IChatClientListener
    {
        public const int Id = 303;
        public const string Name = "Bo Lee";

        public readonly ChatClient Client;
        public readonly List<SerializedData> Received = new List<SerializedData>();

        private readonly BadgeData _badge = new BadgeData {UserId = Id, Name = Name, Version = 1};

        public OtherUser(string appVersion = null, int history = 0, params string[] channels)
        {
            Client = new ChatClient(this);
            Client.Connect(null, appVersion ?? PhotonNetwork.PhotonServerSettings.AppSettings.AppVersion, new AuthenticationValues(Id.ToString()));
            Until(() => Client.State == ChatState.ConnectedToFrontEnd);
            Client.Subscribe(channels, history);
        }

        public void Until(Func<bool> done) => Frames.Until(() => Served(done));

        public void Publish(string channel, SerializedData data)
        {
            if (data is VolatileSerializedData volatileData) volatileData.SenderUserId = Id;
            Client.PublishMessage(channel, SerializedData.Serialize(data));
        }

        public void SendPrivate(int userId, VolatileSerializedData data)
        {
            data.SenderUserId = Id;
            Client.SendPrivateMessage(userId.ToString(), SerializedData.Serialize(data));
        }

        // My badge and roles, as my pings give them to the players of the room (the Square's nearby rooms' channel),
        // until the game knows them (a ping before the game's subscription is lost).
        public void Ping(long roles = 0)
        {
            var role = new PlayerRoleData {UserId = Id, Mask = roles, Version = UsersModel.GetPlayerRole(Id).Version + 1};
            Frames.Until(() =>
            {
                if (UsersModel.GetBadge(Id).Name == Name && UsersModel.GetPlayerRoleMask(Id) == roles) return true;
                Publish(".hdn.v.nr0", new UserPingData {Badge = _badge, PlayerRole = role});
                Thread.Sleep(100);
                return false;
            });
        }

        private bool Served(Func<bool> done)
        {
            Client.Service();
            return done();
        }

        void IChatClientListener.OnConnected() { }
        void IChatClientListener.OnSubscribed(string[] channels, bool[] results) { }

        void IChatClientListener.OnGetMessages(string channel, string[] senders, object[] messages)
        {
            foreach (SerializedData data in messages.Select(SerializedData.Deserialize))
            {
                Received.Add(data);
                if (data is SearchRequestData request && Name.StartsWith(request.SearchText ?? "\n"))
                {
                    SendPrivate(request.SenderUserId, new SearchResponseData
                    {
                        BadgeData = _badge, PlayerRoleData = new PlayerRoleData {UserId = Id, Version = 1}, SearchText = request.SearchText
                    });
                }
            }
        }

        void IChatClientListener.OnPrivateMessage(string sender, object message, string channel) =>
            Received.Add(SerializedData.Deserialize(message));
    }
}
