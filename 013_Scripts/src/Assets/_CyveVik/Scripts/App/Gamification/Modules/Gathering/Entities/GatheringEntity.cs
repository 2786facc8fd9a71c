/*
 * Area-triggered pickup: the first trigger switches on a destroyer object and, after a delay,
 * reports its spawn group and score through OnGathered. A second destroyer is switched on when its
 * game stops running. InitWith supplies the game id and spawn group, which both paths read, so it
 * should be called before the entity can be triggered. The game-state subscription follows
 * OnEnable/OnDisable, so a disabled entity leaves no handler on the static event.
 */
using UnityEngine;
using CyveVik.Gamification.Entities.Triggered;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using CyveVik.Gamification.Modules.Gathering.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;
using System;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Enumerations;

namespace CyveVik.Gamification.Modules.Gathering.Entities
{
    //--------------------------------------------------------------------------------------------------------------
    public class GatheringEntity : BaseAreaTriggeredEntity, IGatheringEntity
    {
        //--------------------------------------------
        public event Action<SpawnGroup, int> OnGathered = (SpawnGroup spawnGroup, int scoreToAdd) => { };

        [SerializeField] private GameObject _gameObjectDestroyerByTrigger = default;
        [SerializeField] private GameObject _gameObjectDestroyerByGameFinished = default;

        [SerializeField] private int _scoreToAdd = 1;
        [SerializeField] private float _delayBeforeAddScore = 1f;

        private int _gameId = default;
        private SpawnGroup _spawnGroup = default;

        //--------------------------------------------
        void IGatheringEntity.InitWith(int gameId, SpawnGroup spawnGroup)
        {
            _gameId = gameId;
            _spawnGroup = spawnGroup;
        }

        //--------------------------------------------
        protected override void HandleTriggerAction()
        {
            // The inactive destroyer works as a once-only guard: activating it below makes later
            // triggers skip this block while it stays active.
            if (!_gameObjectDestroyerByTrigger.activeSelf)
            {
                // The score is reported after _delayBeforeAddScore seconds (1 by default), with
                // this component hosting the timer, while the destroyer is activated at once.
                CoroutinesUtil.CallAfter(_delayBeforeAddScore, this, () => {
                    OnGathered.Invoke(_spawnGroup, _scoreToAdd);
                });
                _gameObjectDestroyerByTrigger.SetActive(true);
            }
        }

        //--------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            GamesStatesModel.OnGameStateChanged += GameStateChangedHandler;
        }

        //--------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            GamesStatesModel.OnGameStateChanged -= GameStateChangedHandler;
        }

        //--------------------------------------------
        private void GameStateChangedHandler(int gameId, GameState oldState, GameState newState)
        {
            // Any state other than Running for this entity's game switches on the end-of-game
            // destroyer; other game ids are ignored.
            if ((gameId == _gameId) && (newState != GameState.Running))
            {
                _gameObjectDestroyerByGameFinished.ChangeStateIfNeed(true);
            }
        }
    }
}
