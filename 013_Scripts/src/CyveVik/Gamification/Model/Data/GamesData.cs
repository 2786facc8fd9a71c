/*
 * Shared server list of the games that are not sleeping, stored under data id 4, the same id
 * GamesUtil requests.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;

namespace CyveVik.Gamification.Model.Data {
    [FirestoreData]
    public class GamesData : ServerSharedData {
        [FirestoreProperty] public List<GameData> NonSleepingGames { get; set; } = new List<GameData>();

        public GamesData() {
            DataId = 4;
        }

        public double GetStartServerTime(int gameId) {
            return FindNonSleepingGame(gameId)?.StartServerTime ?? 0;
        }

        public GameData FindNonSleepingGame(int gameId) {
            return NonSleepingGames.Find(g => g.GameId == gameId);
        }

        public long GetLastActivityId(int gameId) {
            GameData gameData = FindNonSleepingGame(gameId);
            // An unknown game gives its bare id; otherwise the start time is truncated and added,
            // so game 1 started at 1000.7 gives 1001.
            return gameData == null ? gameId : gameId + (long)gameData.StartServerTime;
        }
    }
}
