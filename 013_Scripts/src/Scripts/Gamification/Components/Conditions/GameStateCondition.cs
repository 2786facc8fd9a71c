/*
 * A condition that holds while the state of the configured game, read from GamesStatesModel,
 * equals the configured GameState. It listens to the model's game-state change event and
 * re-evaluates only when the change concerns its own game.
 */
using UnityEngine;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.EnumAttributes;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Components.Conditions
{
    public class GameStateCondition : BaseConditionChecker, IWithEnum
    {
        [GameEnum]
        [SerializeField]
        private int _gameId;
        [SerializeField]
        private GameState _gameState;

        protected override void AddHandlersImpl()
        {
            GamesStatesModel.OnGameStateChanged += GameStateChangedHandler;
        }

        protected override void RemoveHandlersImpl()
        {
            GamesStatesModel.OnGameStateChanged -= GameStateChangedHandler;
        }

        protected override bool IsConditionRespected()
        {
            var gameState = GamesStatesModel.GetGameState(_gameId);
            return gameState == _gameState;
        }

        private void GameStateChangedHandler(int gameId, GameState oldState, GameState newState)
        {
            // The event fires for every game, so changes to other game ids are ignored here.
            if (_gameId == gameId) UpdateStateImpl();
        }
    }
}
