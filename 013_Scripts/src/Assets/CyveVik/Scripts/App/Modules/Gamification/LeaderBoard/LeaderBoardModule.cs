/*
 * Keeps leaderboard data in a static dictionary shared across the process. GetLeaderBoard reads
 * from it, and UpdateLeaderBoardData replaces an entry and then raises OnLeaderBoardUpdated for
 * listeners. SendLeaderBoardData only stamps the data's id and sends it over the session-shared
 * channel, without touching the dictionary.
 */
using System;
using System.Collections.Generic;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.LeaderBoard.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Gamification.Modules.LeaderBoard
{
    public class LeaderBoardModule : BaseGamificationModule<LeaderBoardModule>
    {
        private static readonly Dictionary<int, LeaderBoardData> LeaderBoardDataByGameId = new Dictionary<int, LeaderBoardData>();
        /// <summary>
        /// Starts with an empty handler, so Invoke in UpdateLeaderBoardData has a target even when
        /// nobody has subscribed.
        /// </summary>
        public static event Action<int, LeaderBoardData> OnLeaderBoardUpdated = (leaderBoardId, data) => { };

        public static LeaderBoardData GetLeaderBoard(int gameId)
        {
            return CollectionsUtil.GetOrAddNew(gameId, LeaderBoardDataByGameId);
        }

        public static void UpdateLeaderBoardData(int leaderBoardId, LeaderBoardData data)
        {
            LeaderBoardDataByGameId[leaderBoardId] = data;
            OnLeaderBoardUpdated.Invoke(leaderBoardId, data);
        }

        public static void SendLeaderBoardData(int dataId, LeaderBoardData data)
        {
            data.DataId = dataId;
            CommunicationSystem.SendSessionShared(data);
        }
    }
}
