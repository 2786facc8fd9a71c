using System;
using System.Collections.Generic;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Services.Network.Model.Utils;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static CyveVik.Tests.Frames;

namespace CyveVik.Tests
{
    // NetworkService in a room of the server stand-in, with another user's client beside it.
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// The same id is given to HandleRoomChanged and to RoomUtil.GetRoomName, so the other
        /// client enters the room the service is in.
        /// </summary>
        private const int RoomId = 7;
        private readonly LoadBalancingClient _other = new LoadBalancingClient {UserId = "202"};
        private readonly List<int> _added = new List<int>();
        private readonly List<int> _removed = new List<int>();
        /// <summary>
        /// Null until RoomJoined runs; the constructor waits on it, and later events replace it
        /// with the current list.
        /// </summary>
        private List<int> _roomPlayers;

        public NetworkTests()
        {
            Engine.Reset();
            UsersModel.PrepareCurrent(101, 0);
            new GameObject(nameof(NetworkService)).AddComponent<NetworkService>();
            NetworkService.OnRoomJoined += RoomJoined;
            NetworkService.OnPlayerAdded += _added.Add;
            NetworkService.OnOtherPlayerRemoved += _removed.Add;
            // Lets UsersModel take SessionUserData, from which the second test reads the other
            // user's badge.
            NetworkService.DataEvents.AddAbstractHandler<SessionUserData>(UsersModel.Handle);
            NetworkService.Init();
            NetworkService.Connect();
            NetworkService.HandleRoomChanged(RoomId, new List<int> {1});
            _other.ConnectUsingSettings(PhotonNetwork.PhotonServerSettings.AppSettings);
            Until(() => _roomPlayers != null && _other.IsConnectedAndReady);
        }

        public void Dispose()
        {
            NetworkService.OnRoomJoined -= RoomJoined;
            NetworkService.OnPlayerAdded -= _added.Add;
            NetworkService.OnOtherPlayerRemoved -= _removed.Add;
            NetworkService.DataEvents.RemoveAbstractHandler<SessionUserData>(UsersModel.Handle);
            NetworkService.Disconnect();
            _other.Disconnect();
            Until(() => !PhotonNetwork.IsConnected && !_other.IsConnected);
        }

        /// <summary>
        /// Each call replaces the recorded list, which is why it follows joins and leaves.
        /// </summary>
        private void RoomJoined(int roomId, List<int> userIds) => _roomPlayers = userIds;

        // The other user's client in the room: its own join may come after the game's news of it.
        private void OtherJoins()
        {
            _other.OpJoinOrCreateRoom(new EnterRoomParams
            {
                RoomName = RoomUtil.GetRoomName(RoomId), RoomOptions = new RoomOptions {PublishUserId = true}
            });
            Until(() => _other.InRoom);
        }

        /// <summary>
        /// User 202 matches the other client's UserId, so the badge is stored for that player.
        /// </summary>
        private static SerializedData Badge(string name, int version) =>
            new BadgeData {UserId = 202, Name = name, Version = version};

        [Fact]
        public void PlayersEnteringThenLeavingOrDisconnectingAreAddedAndRemoved()
        {
            // Trace: the list starts as [101]; a join adds 202 and gives [101, 202]; a leave
            // removes 202 and gives [101].
            Assert.Equal(new[] {101}, _roomPlayers);

            OtherJoins();
            Until(() => _added.Count == 1);
            Assert.Equal(new[] {202}, _added);
            Assert.Equal(new[] {101, 202}, _roomPlayers);

            // After leaving the room the client goes back to the master server, which is why
            // IsConnectedAndReady is awaited before it rejoins.
            _other.OpLeaveRoom(false);
            Until(() => _removed.Count == 1);
            Assert.Equal(new[] {101}, _roomPlayers);

            Until(() => _other.IsConnectedAndReady);
            OtherJoins();
            Until(() => _added.Count == 2);
            // A disconnect counts as a removal as well, so the removed list ends as [202, 202].
            _other.Disconnect();
            Until(() => _removed.Count == 2);
            Assert.Equal(new[] {202, 202}, _removed);
            Assert.Equal(new[] {101}, _roomPlayers);
        }

        [Fact]
        public void AnotherUsersStoredDataArrivesOnEnteringAndOnChange()
        {
            string key = PropertiesUtil.GetSessionPropertyName(BadgeData.Id);
            // The property is set before joining, so the badge arrives with the player's entry and
            // not as a later change.
            _other.LocalPlayer.SetCustomProperties(new Hashtable {{key, SerializedData.Serialize(Badge("Bo", 1))}});
            OtherJoins();
            Until(() => UsersModel.GetBadge(202).Name == "Bo");

            // Version 2 replaces version 1, and the new name must reach UsersModel.
            _other.LocalPlayer.SetCustomProperties(new Hashtable {{key, SerializedData.Serialize(Badge("Bo Lee", 2))}});
            Until(() => UsersModel.GetBadge(202).Name == "Bo Lee");
        }
    }
}
