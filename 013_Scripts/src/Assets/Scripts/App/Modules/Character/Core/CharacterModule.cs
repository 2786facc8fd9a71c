/*
 * Keeps the static registry of locally spawned characters: the single own character, other users'
 * characters looked up by user id and kept in a list, and a queue of characters waiting to load
 * their avatar. Other characters are created on demand and destroyed per user or all at once, and
 * each removal clears the entity from the dictionary, the list and the avatar queue together so
 * the three stay in step. LoadPlannedAvatarIfNeed starts at most one queued avatar load per call,
 * so repeated calls spread the loads out. Teleport, point-of-view and feature calls are forwarded
 * to the own character only while it exists, and two methods test points or rays against other
 * characters as upright cylinders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Model.Data;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character
{
    public class CharacterModule : BaseModule<CharacterModule>
    {
        /// <summary>
        /// Starts with an empty handler so Invoke works without a null check when nothing has
        /// subscribed.
        /// </summary>
        public static event Action<Transform> OnMyLocalCharacterCreated = transformMyCharacter => { };
        /// <summary>
        /// Held apart from the character so a choice made while no own character exists is still
        /// applied when CreateMyLocalCharacter runs.
        /// </summary>
        public static bool IsThirdPersonPov { get; private set; } = true;

        /// <summary>
        /// The dictionary serves lookups by user id, while the list below gives a stable order for
        /// iteration and intersection tests; every add and remove touches both.
        /// </summary>
        private static readonly Dictionary<int, OtherLocalCharacterEntity> OtherLocalCharacterByUserId = new Dictionary<int, OtherLocalCharacterEntity>();
        private static readonly List<OtherLocalCharacterEntity> OtherLocalCharacters = new List<OtherLocalCharacterEntity>();
        /// <summary>
        /// Filled by BaseLocalCharacterEntity.InitWith for characters that are not the own one, and
        /// drained from the front by LoadPlannedAvatarIfNeed.
        /// </summary>
        private static readonly List<BaseLocalCharacterEntity> CharactersToLoadAvatar = new List<BaseLocalCharacterEntity>();

        private static MyLocalCharacterEntity _myLocalCharacter;
        private static Transform _transformMyCharacter;

        public static void CreateMyNetworkCharacter(Pose startPose)
        {
            // While the own local character exists its current pose is reused, so the network
            // character appears where the local one stands instead of at startPose.
            var pose = _transformMyCharacter != null ? PoseUtil.GetPose(_transformMyCharacter) : startPose;

            NetworkService.Instantiate(NetworkService.PrefabIdKind.NetworkCharacter, pose);
        }

        public static void CreateOtherCharacterIfNotExist(int userId)
        {
            if (!IsOtherCharacterExist(userId))
            {
                // The entity is registered in both collections before UpdateInterestRelated runs
                // on it.
                OtherLocalCharacterByUserId[userId] = CreateOtherCharacter(userId);
                OtherLocalCharacters.Add(OtherLocalCharacterByUserId[userId]);
                OtherLocalCharacterByUserId[userId].UpdateInterestRelated();
            }
        }

        public static void PlanToLoadAvatar(BaseLocalCharacterEntity entity)
        {
            CharactersToLoadAvatar.Add(entity);
        }

        public static void LoadPlannedAvatarIfNeed()
        {
            // Oldest entry first: with three queued characters, three calls are needed before
            // every load has started.
            if (CharactersToLoadAvatar.Count > 0)
            {
                // LoadAvatar starts an asynchronous instantiate, so the entry is dropped once the
                // load has started, not when it finishes.
                CharactersToLoadAvatar[0].LoadAvatar();
                CharactersToLoadAvatar.RemoveAt(0);
            }
        }

        public static void DestroyOtherCharacterIfExist(int userId)
        {
            if (IsOtherCharacterExist(userId))
            {
                DestroyOtherCharacter(userId);
            }
        }

        public static MyLocalCharacterEntity CreateMyLocalCharacter(int userId)
        {
            // InitWith loads this entity's avatar at once because it is a MyLocalCharacterEntity,
            // so it never enters the avatar queue.
            _myLocalCharacter = CreateLocalCharacter<MyLocalCharacterEntity>(NetworkService.PrefabIdKind.MyLocalCharacter, userId);

            _myLocalCharacter.ChangeThirdPersonPovEnabled(IsThirdPersonPov);

            _transformMyCharacter = _myLocalCharacter.transform;

            // Subscribers get the transform only after the point-of-view setting has been applied.
            OnMyLocalCharacterCreated.Invoke(_transformMyCharacter);

            return _myLocalCharacter;
        }

        public static OtherLocalCharacterEntity CreateOtherCharacter(int userId)
        {
            return CreateLocalCharacter<OtherLocalCharacterEntity>(NetworkService.PrefabIdKind.OtherLocalCharacter, userId);
        }

        public static void TeleportMe(LocationData locationData)
        {
            // Both public overloads do nothing without an own character, because the private
            // overload dereferences it without checking.
            if (_myLocalCharacter != null)
            {
                TeleportMe(locationData, locationData.GetRandomPose());
            }
        }

        public static void TeleportMe(Pose pose)
        {
            if (_myLocalCharacter != null)
            {
                // The nearest location to the pose is used, which decides in ApplyTeleported
                // whether the character is parented to a moving location.
                TeleportMe(NavigationSystem.GetNearestLocation(pose), pose);
            }
        }

        public static MyLocalCharacterEntity GetMyLocalCharacter()
        {
            return _myLocalCharacter;
        }

        public static OtherLocalCharacterEntity GetOtherLocalCharacter(int userId)
        {
            return CollectionsUtil.GetOrNull(userId, OtherLocalCharacterByUserId);
        }

        public static IEnumerable<OtherLocalCharacterEntity> GetOtherLocalCharacters()
        {
            // Returns the live list rather than a copy, so creating or destroying characters while
            // a caller enumerates it makes the enumerator throw.
            return OtherLocalCharacters;
        }

        public static void DestroyAllOtherCharacters()
        {
            // Unity's Destroy takes effect at the end of the frame; the collections are cleared at
            // once, and clearing the queue drops any avatar loads not yet started.
            OtherLocalCharacters.ForEach(o => Destroy(o.gameObject));

            OtherLocalCharacters.Clear();
            OtherLocalCharacterByUserId.Clear();
            CharactersToLoadAvatar.Clear();
        }

        public static void DestroyMyLocalCharacter()
        {
            if (_myLocalCharacter != null)
            {
                Destroy(_myLocalCharacter.gameObject);

                // Clearing both references makes CreateMyNetworkCharacter fall back to startPose
                // and turns teleport, point-of-view and feature calls into no-ops.
                _myLocalCharacter = null;
                _transformMyCharacter = null;
            }
        }

        public static void ChangeIsThirdPersonPovEnabled(bool isThirdPersonPov)
        {
            IsThirdPersonPov = isThirdPersonPov;

            GetMyLocalCharacter()?.ChangeThirdPersonPovEnabled(IsThirdPersonPov);
        }

        public static void ActivateFeature(FeatureKind featureKind)
        {
            GetMyLocalCharacter()?.ActivateFeature(featureKind);
        }

        public static void DeactivateFeature(FeatureKind featureKind)
        {
            GetMyLocalCharacter()?.DeactivateFeature(featureKind);
        }

        /// <summary>
        /// A point hits when it is at most height above a character's position and within radius of
        /// it horizontally, and the first match in list order wins; e.g. an offset of (0.2, 1, 0.2)
        /// gives 0.04 + 0.04 = 0.08 &lt;= 0.1225, a hit.
        /// </summary>
        public static OtherLocalCharacterEntity GetIntersectedCharacterIfExist(Vector3 position, float height = 1.8f, float radius = 0.35f)
        {
            foreach (var otherLocalCharacter in OtherLocalCharacters)
            {
                var offset = position - otherLocalCharacter.Position;

                if (offset.y <= height)
                {
                    var distanceSquaredX = offset.x * offset.x;
                    var distanceSquaredZ = offset.z * offset.z;

                    if (distanceSquaredX + distanceSquaredZ <= radius * radius)
                    {
                        return otherLocalCharacter;
                    }
                }
            }

            return null;
        }

        public static OtherLocalCharacterEntity GetIntersectedCharacterIfExist(Vector3 origin, Vector3 direction, float distance, out Vector3 point, float height = 1.8f, float radius = 0.35f)
        {
            // Samples points along the ray about one radius apart; for distance 3.5 and radius
            // 0.35, numPoints is 12 and the step is 3.5 / 11 ≈ 0.318, so i = 0..11 reaches origin
            // + 3.5 * direction.
            var numPoints = 2 + distance / radius;
            var offset = distance / (numPoints - 1) * direction;

            for (var i = 0; i < numPoints; i++)
            {
                // point is set at every sample, so after a hit it holds the sample that found the
                // character.
                var otherLocalCharacter = GetIntersectedCharacterIfExist(point = origin + offset * i, height, radius);

                if (otherLocalCharacter != null)
                {
                    return otherLocalCharacter;
                }
            }

            // With no hit, point is reset to zero and null is returned.
            point = Vector3.zero;

            return null;
        }

        private static bool IsOtherCharacterExist(int userId)
        {
            return OtherLocalCharacterByUserId.ContainsKey(userId);
        }

        private static void TeleportMe(LocationData locationData, Pose pose)
        {
            _myLocalCharacter.ApplyTeleported(pose, locationData);
        }

        private static T CreateLocalCharacter<T>(NetworkService.PrefabIdKind prefabIdKind, int userId)
            where T : BaseLocalCharacterEntity
        {
            var original = NetworkService.GetPrefab(prefabIdKind);

            // The prefab is deactivated first so the clone is created inactive, and InitWith sets
            // the user id before the clone is turned on.
            original.SetActive(false);

            var gameObject = Instantiate(original);

            var entity = gameObject.GetComponentInChildren<T>();

            entity.InitWith(userId);

            gameObject.SetActive(true);

            return entity;
        }

        private static void DestroyOtherCharacter(int userId)
        {
            // The entity is removed from all three collections before its object is destroyed.
            var character = GetOtherLocalCharacter(userId);

            OtherLocalCharacterByUserId.Remove(userId);
            OtherLocalCharacters.Remove(character);
            CharactersToLoadAvatar.Remove(character);

            Destroy(character.gameObject);
        }
    }
}
