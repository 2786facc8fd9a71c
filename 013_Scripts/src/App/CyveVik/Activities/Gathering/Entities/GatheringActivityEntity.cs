/*
 * Runs a gathering activity by spawning collectibles at navigation locations and respawning them
 * as they are gathered. Each spawn group spawns one full batch when the activity starts. Every
 * gathered item adds visual score and lowers both its group count and the total. A new full batch
 * of that group is spawned only while both counts stay within their limits. Finishing the activity
 * resets the counters but does not destroy spawned objects.
 */
using System.Collections.Generic;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Modules.Gathering.Model.Data;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;
using UnityEngine;

namespace CyveVik.Activities.Modules.Gathering.Entities
{
    public class GatheringActivityEntity : ActivityEntityWithScoreboard<GatheringSettingsData>
    {
        [SerializeField]
        private List<SpawnGroup> _spawnGroups;
        /// <summary>
        /// Respawning stops while more than this many items remain alive across all groups.
        /// </summary>
        [SerializeField]
        public int _maxTotalNumToReSpawn = 20;
        
        /// <summary>
        /// Live item count per group, kept in step with _totalNum by Spawn and GatheredHandler.
        /// </summary>
        private readonly Dictionary<SpawnGroup, int> _numBySpawnGroup = new Dictionary<SpawnGroup, int>();
        private int _totalNum;
        
        protected override void StartActivityRunning()
        {
            base.StartActivityRunning();
            _spawnGroups.ForEach(Spawn);
        }
        
        protected override void FinishActivityRunning()
        {
            base.FinishActivityRunning();
            _numBySpawnGroup.Clear();
            _totalNum = 0;
        }
        
        /// <summary>
        /// A missing location skips the whole group. Prefabs are chosen round-robin: with 3 prefabs
        /// and 5 to spawn, the indexes run 0, 1, 2, 0, 1.
        /// </summary>
        private void Spawn(SpawnGroup group)
        {
            var location = NavigationSystem.GetLocation(group._locationId);
            if (location != null)
            {
                for (var i = 0; i < group._numToSpawn; i++)
                {
                    var pos = location.GetRandomPose().position;

                    var rot = PoseUtil.GetRandomRotationY();
                    var entity = Instantiate(group._prefabs[i % group._prefabs.Count], pos, rot)
                        .GetComponent<IGatheringEntity>();
                    _numBySpawnGroup[group] = GetNum(group) + 1;
                    _totalNum++;
                    
                    entity.InitWith(ActivityId, group);
                    entity.OnGathered += GatheredHandler;
                }
            }
        }

        private void GatheredHandler(SpawnGroup group, int scoreToAdd)
        {
            ScoreboardModel.AddVisualScore(ActivityId, scoreToAdd);
            _numBySpawnGroup[group] = GetNum(group) - 1;
            _totalNum--;
            
            // Example: with a total limit of 20 and a group limit of 5, a group down to 4 respawns
            // a full batch unless more than 20 items are still alive in total.
            if (_totalNum > _maxTotalNumToReSpawn) return;
            if (_numBySpawnGroup[group] > group._maxNumToReSpawn) return;
            
            Spawn(group);
        }
        
        private int GetNum(SpawnGroup spawnGroup) => CollectionsUtil.GetOrDefault(spawnGroup, _numBySpawnGroup);
    }
}
