/*
 * Spawns paintball visuals for this activity from two sources: local requests raised by
 * BulletsModel, and data from other users received through ChatService. Both paths go through
 * IsSuitableForSpawn, which keeps only data for this ActivityId. For chat data, it also keeps only
 * data that UsersModel reports as sent by another user. Bullets and player splashes farther than
 * 100 units from the local character are skipped. Obstacle hits become painting traces, kept in a
 * bounded list that is destroyed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Components;
using CyveVik.Activities.Modules.Skirmish.Model;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Skirmish.Components.Performers
{
    public class BulletsSpawningPerformer : BaseActivityComponent
    {
        /// <summary>
        /// This is a squared distance, so the limit is 100 units; comparing squares avoids a square
        /// root.
        /// </summary>
        private const float MaxSqrDistance = 10000f;
        /// <summary>
        /// Caps how many painting traces exist at once; the oldest is destroyed first.
        /// </summary>
        private const int MaxNumTraces = 100;

        [SerializeField] private BulletPerformer _bulletPrefab = null;
        [SerializeField] private GameObject _splashPrefab = null;
        [SerializeField] private GameObject _paintingTrace = null;

        private readonly List<GameObject> _tracesGameObjects = new List<GameObject>();

        private void OnEnable()
        {
            BulletsModel.OnWantStrike += WantStrikeHandler;
            BulletsModel.OnWantSplashOtherPlayer += WantSplashOtherPlayerHandler;
            BulletsModel.OnWantSplashObstacle += WantSplashObstacleHandler;

            ChatService.DataEvents.AddHandler<BulletStrikeVolatileData>(BulletStrikeHandler);
            ChatService.DataEvents.AddHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
            ChatService.DataEvents.AddHandler<BulletObstacleVolatileData>(BulletObstacleVolatileHandler);
        }

        private void OnDisable()
        {
            BulletsModel.OnWantStrike -= WantStrikeHandler;
            BulletsModel.OnWantSplashOtherPlayer -= WantSplashOtherPlayerHandler;
            BulletsModel.OnWantSplashObstacle -= WantSplashObstacleHandler;

            ChatService.DataEvents.RemoveHandler<BulletStrikeVolatileData>(BulletStrikeHandler);
            ChatService.DataEvents.RemoveHandler<BulletOtherPlayerVolatileData>(BulletOtherPlayerHandler);
            ChatService.DataEvents.RemoveHandler<BulletObstacleVolatileData>(BulletObstacleVolatileHandler);

            // Destroys every trace spawned while enabled, so no trace outlives this enabled
            // period.
            _tracesGameObjects.ForEach(Destroy);
            _tracesGameObjects.Clear();
        }
        
        private void WantStrikeHandler(BulletStrikeVolatileData data)
        {
            // True marks the data as coming from the local model, which skips the other-sender
            // check.
            SpawnBulletIfNeed(data, true);
        }

        private void WantSplashOtherPlayerHandler(BulletOtherPlayerVolatileData data)
        {
            SpawnSplashOtherPlayerIfNeed(data, true);
        }

        private void WantSplashObstacleHandler(BulletObstacleVolatileData data)
        {
            SpawnSplashObstacleIfNeed(data, true);
        }

        private void BulletStrikeHandler(BulletStrikeVolatileData data)
        {
            // False requires another user as the sender; the local user's shots are spawned
            // through the model path instead.
            SpawnBulletIfNeed(data, false);
        }

        private void BulletOtherPlayerHandler(BulletOtherPlayerVolatileData data)
        {
            SpawnSplashOtherPlayerIfNeed(data, false);
        }

        private void BulletObstacleVolatileHandler(BulletObstacleVolatileData data)
        {
            SpawnSplashObstacleIfNeed(data, false);
        }

        private void SpawnBulletIfNeed(BulletStrikeVolatileData data, bool isDataFromModel)
        {
            // Only the start position is range-checked; the bullet itself may later fly farther.
            if (IsSuitableForSpawn(data, isDataFromModel)
                && IsSuitablePosition(data.StartPosition))
            {
                Instantiate(_bulletPrefab, data.StartPosition, Quaternion.identity).Init(data);
            }
        }

        private void SpawnSplashOtherPlayerIfNeed(BulletOtherPlayerVolatileData data, bool isDataFromModel)
        {
            if (IsSuitableForSpawn(data, isDataFromModel))
            {
                // The local user's own character is looked up separately from other users'
                // characters.
                BaseLocalCharacterEntity character = data.OtherId == UsersModel.CurrentUserId
                    ? CharacterModule.GetMyLocalCharacter()
                    : CharacterModule.GetOtherLocalCharacter(data.OtherId);

                // No splash is spawned when the target character is not found locally.
                if (character != null)
                {
                    // The splash point is the character's position plus the hit offset stored
                    // relative to that player, which is then range-checked.
                    InstantiateSplashIfSuitable(character.Position + data.PositionRelativeToPlayer);
                }
            }
        }

        private void SpawnSplashObstacleIfNeed(BulletObstacleVolatileData data, bool isDataFromModel)
        {
            if (IsSuitableForSpawn(data, isDataFromModel))
            {
                UpdatePaintingTraces(data.Pose);
            }
        }

        private bool IsSuitableForSpawn(VolatileActivityData data, bool isDataFromModel)
        {
            // For example, model data for another activity is rejected, and chat data for this
            // activity sent by the local user is rejected too.
            return data.ActivityId == ActivityId && (isDataFromModel || UsersModel.IsSenderOtherUser(data));
        }

        private void InstantiateSplashIfSuitable(Vector3 position)
        {
            if (IsSuitablePosition(position))
            {
                Instantiate(_splashPrefab, position, Quaternion.identity);
            }
        }

        private void UpdatePaintingTraces(Pose pose)
        {
            var traceGameObject = Instantiate(_paintingTrace, pose.position, pose.rotation);
            // With the cap at 100, adding the 101st trace destroys the oldest one and leaves 100.
            _tracesGameObjects.Add(traceGameObject);

            if (_tracesGameObjects.Count > MaxNumTraces)
            {
                Destroy(_tracesGameObjects[0]);
                _tracesGameObjects.RemoveAt(0);
            }
        }
        
        private static bool IsSuitablePosition(Vector3 position)
        {
            // Measured from NavigationSystem.TransformCharacter: a point 99 units away passes
            // (9801), while one 101 units away fails (10201).
            return (NavigationSystem.TransformCharacter.position - position).sqrMagnitude <= MaxSqrDistance;
        }
    }
}
