using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Systems.Communication.Model.Data;

namespace CyveVik.App.Model.Players
{
    /// <summary>
    /// The players that I observe: those in my Photon room and those whose pings come from the rooms I observe
    /// </summary>
    public static class PlayersModel
    {
        /// <summary>
        /// The timeout is two ping intervals. With an interval of 5 seconds, for example, a player
        /// whose last ping is more than 10 seconds old stops counting through pings.
        /// </summary>
        private const float NumPingIntervalsBeforeTimeout = 2;

        public static event Action<int> OnOtherObservedAdded = userId => { };
        public static event Action<int> OnOtherObservedRemoved = userId => { };

        private static readonly List<int> ObservedPlayers = new List<int>();
        private static readonly List<int> RoomPlayers = new List<int>();
        private static readonly List<int> RoomsToObserve = new List<int>();
        private static readonly Dictionary<int, float> LastPingTimes = new Dictionary<int, float>();

        private static float PingTimeout => NumPingIntervalsBeforeTimeout * SharedModel.EventSettings.UserPingDataInterval;

        public static IEnumerable<int> GetAllObservedPlayers()
        {
            // The current user is always listed first, although they are never part of
            // ObservedPlayers.
            return ObservedPlayers.Prepend(UsersModel.CurrentUserId);
        }

        public static IEnumerable<int> GetOtherObservedPlayers()
        {
            return ObservedPlayers;
        }

        public static void HandleUserPing(UserPingData data)
        {
            if (UsersModel.IsSenderCurrentUser(data)) return;

            LastPingTimes[data.SenderUserId] = Time.realtimeSinceStartup;
            Update(data.SenderUserId);
        }

        public static void HandleExitGame(ExitGameData data)
        {
            if (UsersModel.IsSenderCurrentUser(data)) return;

            // Leaving the game removes both ways of being observed before the user is
            // re-evaluated.
            LastPingTimes.Remove(data.SenderUserId);
            RoomPlayers.Remove(data.SenderUserId);
            Update(data.SenderUserId);
        }

        public static void HandleOtherPlayerAdded(int userId)
        {
            RoomPlayers.Add(userId);
            Update(userId);
        }

        public static void HandleOtherPlayerRemoved(int userId)
        {
            RoomPlayers.Remove(userId);
            Update(userId);
        }

        public static void HandleRoomJoined(int roomId, List<int> roomPlayers)
        {
            RoomPlayers.Clear();
            // The room list is rebuilt from scratch without me. UpdateAll then removes anyone who
            // has left it, unless their pings still keep them observed.
            RoomPlayers.AddRange(roomPlayers.Where(id => id != UsersModel.CurrentUserId));
            UpdateAll();
        }

        public static void HandleRoomArea(RoomAreaData data)
        {
            if (data.UserId != UsersModel.CurrentUserId)
            {
                Update(data.UserId);
            }
        }

        public static void HandleNavigationRoom(List<int> roomsToObserve)
        {
            RoomsToObserve.Clear();
            RoomsToObserve.AddRange(roomsToObserve);
            UpdateAll();
        }

        public static void RemoveObservedWithoutRoom()
        {
            // ToList takes a copy first, because Remove changes ObservedPlayers during the loop.
            foreach (var userId in ObservedPlayers.Where(id => !IsObserved(id)).ToList())
            {
                Remove(userId);
            }
        }

        private static void UpdateAll()
        {
            // The union covers everyone currently observed plus every possible candidate, so one
            // pass can both add and drop players. ToList copies it because Update mutates
            // ObservedPlayers.
            foreach (var userId in ObservedPlayers.Union(RoomPlayers).Union(LastPingTimes.Keys).ToList())
            {
                Update(userId);
            }
        }

        private static void Update(int userId)
        {
            var isObserved = IsObserved(userId);

            // The add and remove events fire only when a player's state actually changes, never
            // twice for the same state.
            if (isObserved && !ObservedPlayers.Contains(userId))
            {
                ObservedPlayers.Add(userId);
                OnOtherObservedAdded.Invoke(userId);
            }
            else if (!isObserved && ObservedPlayers.Contains(userId))
            {
                Remove(userId);
            }
        }

        private static void Remove(int userId)
        {
            ObservedPlayers.Remove(userId);
            OnOtherObservedRemoved.Invoke(userId);
        }

        // In my Photon room, or pinging in time from a room that I observe
        private static bool IsObserved(int userId)
        {
            // && binds tighter than ||, so a room player is observed whatever their ping. Anyone
            // else needs a ping no older than the timeout and a room area whose room is in
            // RoomsToObserve.
            return RoomPlayers.Contains(userId)
                || LastPingTimes.TryGetValue(userId, out var pingTime)
                && Time.realtimeSinceStartup - pingTime <= PingTimeout
                && RoomsToObserve.Contains(UsersModel.GetRoomAreaData(userId).RoomId);
        }
    }
}
