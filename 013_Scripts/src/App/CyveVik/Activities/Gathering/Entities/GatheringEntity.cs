/*
 * Collectible spawned by the gathering activity. When its trigger area fires, it activates a
 * destroyer object and, after a delay, raises OnGathered with its spawn group and score. While
 * enabled it listens for activity state changes and activates a second destroyer object once its
 * own activity leaves Running. InitWith must run after instantiation so the activity id and group
 * are known.
 */
using System;
using CyveVik.Activities.Entities.Triggered;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Modules.Gathering.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;

namespace CyveVik.Activities.Modules.Gathering.Entities
{
    public class GatheringEntity : BaseAreaTriggeredEntity, IGatheringEntity
    {
        /// <summary>
        /// Starting with an empty handler means Invoke never meets a null delegate.
        /// </summary>
        public event Action<SpawnGroup, int> OnGathered = (spawnGroup, scoreToAdd) => { };
        
        [SerializeField]
        private GameObject _gameObjectDestroyerByTrigger;
        [SerializeField]
        private GameObject _gameObjectDestroyerByGameFinished;
        [SerializeField]
        private int _scoreToAdd = 1;
        [SerializeField]
        private float _delayBeforeAddScore = 1f;

        private int _activityId;
        private SpawnGroup _spawnGroup;
        
        void IGatheringEntity.InitWith(int activityId, SpawnGroup spawnGroup)
        {
            _activityId = activityId;
            _spawnGroup = spawnGroup;
        }

        protected override void HandleTriggerAction()
        {
            // An active destroyer marks the item as already gathered, so repeated triggers score
            // only once.
            if (!_gameObjectDestroyerByTrigger.activeSelf)
            {
                // Score is reported after the delay, while the destroyer is activated at once.
                CoroutinesUtil.CallAfter(_delayBeforeAddScore, this, () =>
                {
                    OnGathered.Invoke(_spawnGroup, _scoreToAdd);
                });
                _gameObjectDestroyerByTrigger.SetActive(true);
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            ActivitiesStatesModel.OnActivityStateChanged += ActivityStateChangedHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            ActivitiesStatesModel.OnActivityStateChanged -= ActivityStateChangedHandler;
        }
        
        private void ActivityStateChangedHandler(int activityId, ActivityState oldState, ActivityState newState)
        {
            if(activityId != _activityId) return;
            // Any state other than Running for this item's own activity counts as the game being
            // over.
            if(newState == ActivityState.Running) return;
            
            _gameObjectDestroyerByGameFinished.ChangeStateIfNeed(true);
        }
    }
}
