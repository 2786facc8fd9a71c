/*
 * Gathering game that, on start, spawns collectible objects at random poses inside navigation
 * locations. It counts live objects per spawn group and in total. Each gather adds score,
 * decrements both counts and, while the counts are at or under their limits, spawns another full
 * batch for that group. Finishing the game resets the counters.
 */
using System.Collections.Generic;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Model.Data;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Modules.Gathering.Model.Data;
using PrinoNo.CoreLib.ModelUpdating;
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Gamification.Modules.Gathering.Entities
{
    public class GatheringGameEntity : WithoutSettingsGameEntity
    {
        [SerializeField] private List<SpawnGroup> _spawnGroups;
        /// <summary>
        /// Respawning is allowed only while the total live count is at or below this value.
        /// </summary>
        [SerializeField] public int _maxTotalNumToReSpawn = 20;
        
        private readonly Dictionary<SpawnGroup, int> _numBySpawnGroup = new Dictionary<SpawnGroup, int>();
        private int _totalNum;
        
        

        protected override void StartGameRunning()
        {
            base.StartGameRunning();
            _spawnGroups.ForEach(Spawn);
        }

        protected override void FinishGameRunning()
        {
            base.FinishGameRunning();
            _numBySpawnGroup.Clear();
            _totalNum = 0;
        }

        private void Spawn(SpawnGroup group)
        {
            LocationData location = NavigationSystem.GetLocation(group._locationId);
            // A group whose location cannot be found is skipped and its counts are left unchanged.
            if(location == null) return;
            
            for (int i = 0; i < group._numToSpawn; i++)
            {
                Vector3 position = location.GetRandomPose().position;
                Quaternion rotation = PoseUtil.GetRandomRotationY();
                
                // Prefabs are cycled by index, so five spawns with two prefabs use 0, 1, 0, 1, 0.
                // The group needs at least one prefab.
                IGatheringEntity gatheringEntity = Instantiate(group._prefabs[i % group._prefabs.Count],
                    position, rotation).GetComponent<IGatheringEntity>();

                // Counts rise per instance before InitWith, so they already include this object
                // when it is initialized.
                _numBySpawnGroup[group] = GetNum(group) + 1;
                _totalNum++;
                    
                gatheringEntity.InitWith(GameId, group);
                // Each spawned object reports back through this handler with its group and score.
                gatheringEntity.OnGathered += GatheredHandler;
            }
        }

        private void GatheredHandler(SpawnGroup group, int scoreToAdd)
        {
            GamesScoresModel.ProcessScoreAdded(GameId, scoreToAdd);
            _numBySpawnGroup[group] = GetNum(group) - 1;
            _totalNum--;

            // Both limits must hold. For example, with a total limit of 20, a total dropping to 19
            // and the group at 2 against its limit of 3, the group spawns a whole new batch of
            // _numToSpawn, so the counts can then rise above either limit.
            if (_totalNum <= _maxTotalNumToReSpawn && _numBySpawnGroup[group] <= group._maxNumToReSpawn)
            {
                Spawn(group);
            }
            
        }

        private int GetNum(SpawnGroup spawnGroup)
        {
            // Reads the group's count through GetOrDefault, so a group with no entry yet falls
            // back to that method's default.
            return spawnGroup.GetOrDefault(_numBySpawnGroup);
        }
        
        
    }
}
