/*
 * The base for scene game entities that follow their game's state in GamesStatesModel. When the
 * game reaches Waking, the entity wakes up and watches a conditions container. Once the conditions
 * hold while Waking, it prepares the run. When they stop holding while Running, it finishes the
 * run. On a switch to Sleeping it finishes a run that was in progress and stops watching the
 * conditions. Subclasses override the prepare, start and finish steps to add settings handling.
 */
using UnityEngine;
using CyveVik.Core.Entities;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Model.Interfaces;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Entities.Game
{
    public abstract class BaseGameEntity : BaseEntity, IGameEntity, IWithEnum
    {
        [GameEnum]
        [SerializeField]
        private int _gameId;
        [SerializeField]
        private ConditionsContainer _conditionsToRun;

        public int GameId => _gameId;

        /// <summary>
        /// Common unless a subclass overrides it.
        /// </summary>
        public virtual GameKind GameKind => GameKind.Common;

        protected virtual void OnEnable()
        {
            GameEntitiesModel.RegisterEntity(this);
            GamesStatesModel.OnGameStateChanged += GameStateChangedHandler;
            // The current state is treated as a change from Sleeping. A game already Waking wakes
            // this entity at once, and a Sleeping game just calls Sleep, since the previous state
            // was not Running.
            SleepOrWakeUp(GameState.Sleeping, GamesStatesModel.GetGameState(_gameId));
        }

        protected virtual void OnDisable()
        {
            GameEntitiesModel.UnregisterEntity(this);
            GamesStatesModel.OnGameStateChanged -= GameStateChangedHandler;
        }

        protected virtual void Sleep()
        {
            _conditionsToRun.OnStateChanged -= StartOrFinishGameRunning;
        }

        protected virtual void WakeUp()
        {
            _conditionsToRun.OnStateChanged += StartOrFinishGameRunning;
            // Evaluates right after subscribing, so conditions that already hold start the
            // preparation without waiting for a change.
            StartOrFinishGameRunning();
        }

        protected virtual void PrepareGameRunning()
        {
            GamesStatesModel.PrepareGameRunning(_gameId);
        }

        protected virtual void StartGameRunning()
        {
            GamesStatesModel.StartGameRunning(_gameId);
        }

        protected virtual void FinishGameRunning()
        {
            GamesStatesModel.FinishGameRunning(_gameId);
        }

        /// <summary>
        /// State events cover all games; only this entity's game id is acted on.
        /// </summary>
        private void GameStateChangedHandler(int gameId, GameState oldState, GameState newState)
        {
            if (_gameId == gameId) SleepOrWakeUp(oldState, newState);
        }

        private void SleepOrWakeUp(GameState oldState, GameState newState)
        {
            // Only Waking and Sleeping are handled; a switch to any other state, such as Running,
            // does nothing here.
            switch (newState)
            {
                case GameState.Waking:
                    WakeUp();
                    break;
                case GameState.Sleeping:
                    // Finishing comes before Sleep, so a run ends while the entity still counts as
                    // awake.
                    FinishGameRunningIfWas(oldState);
                    Sleep();
                    break;
            }
        }

        private void FinishGameRunningIfWas(GameState oldState)
        {
            if (oldState == GameState.Running)
            {
                FinishGameRunning();
            }
        }

        /// <summary>
        /// Reads the live state instead of relying on the event's state. For example, Waking with
        /// conditions met prepares the run, Running with conditions failing finishes it, and any
        /// other mix does nothing.
        /// </summary>
        private void StartOrFinishGameRunning()
        {
            var gameState = GamesStatesModel.GetGameState(_gameId);
            var conditionsAreRespected = _conditionsToRun.AreRespected;

            switch (gameState)
            {
                case GameState.Waking when conditionsAreRespected:
                    PrepareGameRunning();
                    break;
                case GameState.Running when !conditionsAreRespected:
                    FinishGameRunning();
                    break;
            }
        }
    }
}
