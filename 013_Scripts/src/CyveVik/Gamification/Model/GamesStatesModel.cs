/*
 * Tracks each game's state in memory and raises OnGameStateChanged with the old and new state on
 * every change, even when the state is the same. HandleGamesStates reconciles local states with
 * the server's GamesData, while the Prepare, Start and Finish methods move a single game through a
 * run.
 */
using System;
using System.Collections.Generic;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Model.Enumerations;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Model {
    public static class GamesStatesModel {
        public static event Action<int, GameState, GameState> OnGameStateChanged = (id, oldState, newState) => { };

        private static readonly Dictionary<int, GameState> GameStateById = new Dictionary<int, GameState>();


        public static GameState GetGameState(int gameId) {
            return CollectionsUtil.GetOrDefault(gameId, GameStateById);
        }

        public static void PrepareGameRunning(int gameId) {
            ChangeGameState(gameId, GameState.PreparingToRun);
        }

        public static void StartGameRunning(int gameId) {
            ChangeGameState(gameId, GameState.Running);
        }

        public static void FinishGameRunning(int gameId) {
            // A sleeping game stays sleeping; any other state returns to Waking when a run
            // finishes.
            if (GetGameState(gameId) != GameState.Sleeping) {
                ChangeGameState(gameId, GameState.Waking);
            }
        }

        public static void HandleGamesStates(GamesData data) {
            int enumCount = EnumModel.GetEnumCount<GameEnumAttribute>();
            // Game ids run from 0 up to the GameEnumAttribute count, so only games declared there
            // are reconciled.
            for (int i = 0; i < enumCount; i++) {
                GameState state = GetGameState(i);
                bool isNonSleepingGame = data.FindNonSleepingGame(i) != null;

                // A sleeping game that is listed as non-sleeping wakes, a non-sleeping game
                // missing from the list goes to sleep, and any other game keeps its state.
                if (state == GameState.Sleeping && isNonSleepingGame) {
                    ChangeGameState(i, GameState.Waking);
                }
                else if ((state != GameState.Sleeping) && !isNonSleepingGame) {
                    ChangeGameState(i, GameState.Sleeping);
                }
            }
        }


        private static void ChangeGameState(int gameId, GameState state) {
            GameState oldState = GetGameState(gameId);

            GameStateById[gameId] = state;
            OnGameStateChanged?.Invoke(gameId, oldState, state);
        }
    }
}
