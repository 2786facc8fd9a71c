/*
 * Spawns decorative bot avatars while the object is enabled and removes them when it is disabled.
 * The Type field picks either seat placement over the sit collections or free placement inside
 * random areas. Each bot is a randomly chosen character prefab instantiated asynchronously, given
 * a child copy of the features prefab and a BotPerformer, then started with its placement data.
 * Finished instances are recorded so OnDisable can release them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Modules.Character.Components.Common;
using CyveVik.App.Services.Content;
using CyveVik.App.Services.Content.Model.Data;
using PrinoNo.AddressablesLib.Utils;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Entities
{
    public class BotsContainerEntity : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameObjectFeaturesPrefab;
        [SerializeField]
        private Type _type;
        [SerializeField]
        private List<Transform> _randomAreas;
        [SerializeField]
        private bool _randomNearFront;
        [SerializeField]
        private List<SitsCollection> _sitsCollections;
        /// <summary>
        /// Inclusive bounds on the bot count per sit collection or per random area.
        /// </summary>
        [SerializeField]
        private int _minNumBots;
        [SerializeField]
        private int _maxNumBots;

        private static CharacterAssetsObject CharacterAssets => ContentService.CharacterAssetsObject;
        private readonly List<GameObject> _botsGameObjects = new List<GameObject>();

        [Serializable]
        private class SitsCollection
        {
            public Transform[] _sits;
            public Vector3 _sitOffset;
            public float _sitAngle;
        }

        private enum Type
        {
            Seat, SeatWithClap,
            Stand, Walking
        }

        private void OnEnable()
        {
            CreateBots();
        }

        private void OnDisable()
        {
            DestroyBots();
        }

        private void CreateBots()
        {
            switch (_type)
            {
                case Type.Seat:
                case Type.SeatWithClap:
                    CreateSitBots();
                    break;
                case Type.Walking:
                case Type.Stand:
                    CreateRandomAreaBots();
                    break;
                default:
                    // Thrown for any value outside the four declared kinds.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void DestroyBots()
        {
            // Only instances whose asynchronous load has finished have been added to this list.
            _botsGameObjects.ForEach(AddressablesUtil.ReleaseAndDestroy);

            _botsGameObjects.Clear();
        }

        private void CreateSitBots()
        {
            _sitsCollections.ForEach(CreateSitBots);
        }

        private void CreateSitBots(SitsCollection sitsCollection)
        {
            var sits = sitsCollection._sits;
            // Random.Range with ints excludes its upper bound, so the +1 makes _maxNumBots
            // reachable; e.g. min 2, max 5 and 4 sits gives 2 to 5, capped at 4.
            var numBots = Mathf.Min(UnityEngine.Random.Range(_minNumBots, _maxNumBots + 1), sits.Length);
            var withClap = _type == Type.SeatWithClap;
            var randomSits = new List<Transform>();

            // Inserting each seat at a random index builds a shuffled copy, so the first numBots
            // entries are distinct random seats.
            Array.ForEach(sits, s => randomSits.Insert(UnityEngine.Random.Range(0, randomSits.Count + 1), s));

            for (var i = 0; i < numBots; i++)
            {
                // Copied to a local so each callback captures its own seat rather than the loop
                // variable.
                var sit = randomSits[i];

                CreateBotAsync(b =>
                {
                    b.StartWith(sit, sitsCollection._sitOffset, sitsCollection._sitAngle, withClap);
                });
            }
        }

        private void CreateRandomAreaBots()
        {
            _randomAreas.ForEach(CreateRandomAreaBots);
        }

        private void CreateRandomAreaBots(Transform randomArea)
        {
            var hasStablePose = _type == Type.Stand;
            // Unlike seats, this count is not capped, since area bots share one area.
            var numBots = UnityEngine.Random.Range(_minNumBots, _maxNumBots + 1);

            for (var i = 0; i < numBots; i++)
            {
                CreateBotAsync(b =>
                {
                    b.StartWith(this, randomArea, _randomNearFront, hasStablePose);
                });
            }
        }

        private void CreateBotAsync(Action<BotPerformer> onCreated)
        {
            AddressablesUtil.InstantiateAsync(CharacterAssets._items.GetRandomFrom()._prefabReference, gameObject, g =>
            {
                // The features prefab is added as a child of each bot avatar before the bot is
                // recorded and started.
                Instantiate(_gameObjectFeaturesPrefab, g.transform);

                _botsGameObjects.Add(g);

                onCreated(g.AddComponent<BotPerformer>());
            });
        }
    }
}
