using System;
using System.Collections.Generic;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Systems.Communication.Model.Data;

namespace CyveVik.App.Model.Players
{
    /// <summary>
    /// The players that I observe: those in my Photon room and those whose pings come from the rooms I observe
    /// </summary>
    public static class PlayersModel
    {
        public static event Action<int> OnOtherObservedAdded = userId => { };
        public static event Action<int> OnOtherObservedRemoved = userId => { };

        private static readonly List<int> ObservedPlayers = new List<int>();

        public static IEnumerable<int> GetAllObservedPlayers()
        {
            // FILL: all observed players, me included
            return ObservedPlayers;
        }

        public static IEnumerable<int> GetOtherObservedPlayers()
        {
            // FILL: the observed players other than me
            return ObservedPlayers;
        }

        public static void HandleUserPing(UserPingData data)
        {
            // FILL: the pinging user (data.SenderUserId) is observed while its room (data.RoomArea) is one I observe:
            // store its ping data in UsersModel, remember the ping's time, add it (OnOtherObservedAdded) if new
        }

        public static void HandleExitGame(ExitGameData data)
        {
            // FILL: the user who exits (data.SenderUserId) is no longer observed (OnOtherObservedRemoved)
        }

        public static void HandleOtherPlayerAdded(int userId)
        {
            // FILL: a player that joined my Photon room is observed (OnOtherObservedAdded)
        }

        public static void HandleOtherPlayerRemoved(int userId)
        {
            // FILL: a player that left my Photon room is no longer observed unless its room is still observed
        }

        public static void HandleRoomJoined(int roomId, List<int> roomPlayers)
        {
            // FILL: the players of the joined Photon room are observed
        }

        public static void HandleRoomArea(RoomAreaData data)
        {
            // FILL: keep the user's room; a user whose room is not observed any more is removed
        }

        public static void HandleNavigationRoom(List<int> roomsToObserve)
        {
            // FILL: the rooms that I observe changed (NavigationSystem.RoomsToObserve): remove the players of the others
        }

        public static void RemoveObservedWithoutRoom()
        {
            // FILL: remove the observed players whose pings stopped (older than the event's ping timeout) and who are
            // not in my Photon room
        }
    }
}
