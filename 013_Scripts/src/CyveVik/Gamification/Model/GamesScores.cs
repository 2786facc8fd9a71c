/*
 * Keeps per-game scores in memory, stored multiplied by ScoreMultiplier and divided back for
 * display, and raises events on every change and reset.
 */
using System;
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Gamification.Model {
    public static class GamesScoresModel {
        public const int ScoreMultiplier = 17;

        public static event Action<int, int> OnGameScoreChanged = (id, score) => { };
        public static event Action<int> OnGameScoreReset = id => { };

        private static readonly Dictionary<int, int> GameScoreById = new Dictionary<int, int>();


        public static int GetScore(int gameId) {
            return CollectionsUtil.GetOrDefault(gameId, GameScoreById);
        }

        public static int GetVisualScore(int gameId) {
            // Integer division truncates the result: after 3 points are added, the stored score is
            // 51 and the visual score is 3.
            return (GetScore(gameId)) / ScoreMultiplier;
        }

        public static void ResetGameScore(int gameId) {
            GameScoreById[gameId] = 0;

            OnGameScoreChanged.Invoke(gameId, 0);
            // OnGameScoreChanged fires with 0 before OnGameScoreReset, so change listeners update
            // first.
            OnGameScoreReset.Invoke(gameId);
        }

        public static void ProcessScoreAdded(int gameId, int scoreToAdd) {
            int newScore = GetScore(gameId) + (scoreToAdd * ScoreMultiplier);
            GameScoreById[gameId] = newScore;

            OnGameScoreChanged.Invoke(gameId, newScore);
        }
    }
}
