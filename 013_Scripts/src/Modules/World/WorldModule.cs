/*
 * Holds the world's shared state for video streams and special objects. Readers of VideoStreams
 * get the server's stream data merged with locally set test streams, and OnVideoStreamsUpdated
 * fires when test data changes or, while the instance is enabled, when the server data changes.
 * Each frame the special objects are shown or hidden to match the server's list of active ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.App.Modules.World.Components;
using CyveVik.App.Modules.World.Model.Configs;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Model.Shared;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.ConfigLib.Model;
using PrinoNo.CoreLib.Patterns.Listing;

namespace CyveVik.App.Modules.World
{
    /// <summary>
    /// The world's shared state: its video streams (with the admin's test data), volume, special objects
    /// </summary>
    public class WorldModule : BaseModule<WorldModule>
    {
        public static event Action OnVideoStreamsUpdated = () => { };

        /// <summary>
        /// Starts at 1 and is replaced by the configured start volume in Awake; changing it raises
        /// no event.
        /// </summary>
        public static float VideoStreamsVolume { get; private set; } = 1f;

        // The world's special objects by their id (SpecialObjectEnum)
        [SerializeField] private List<GameObject> _specialObjects = new List<GameObject>();

        /// <summary>
        /// Static, one test stream per video id; a later entry for the same id replaces the earlier
        /// one.
        /// </summary>
        private static readonly Dictionary<int, VideoStreamData> TestVideoStreams = new Dictionary<int, VideoStreamData>();

        // The streams that the performers play: the event's, with the admin's test data in place of the streams of their ids
        public static VideoStreamsData VideoStreams
        {
            get
            {
                var data = SharedModel.GetOrInitServer<VideoStreamsData>(Core.Constants.DataIds.VideoStreams);

                // Without test data the server's object is returned as it is.
                if (TestVideoStreams.Count == 0)
                {
                    return data;
                }

                // Otherwise a new object is built on each read: server streams whose id has test
                // data are dropped and the test streams are appended, e.g. server ids 1, 2, 3 with
                // test id 2 give 1, 3, then the test 2.
                return new VideoStreamsData
                {
                    Version = data.Version,
                    VideoStreams = data.VideoStreams
                        .Where(s => !TestVideoStreams.ContainsKey(s.VideoId))
                        .Concat(TestVideoStreams.Values)
                        .ToList()
                };
            }
        }

        public static void ChangeVideoStreamsVolume(float volume)
        {
            VideoStreamsVolume = volume;
        }

        public static void HideAllVideoStreams()
        {
            ListedMonoBehaviour<VideoStreamPerformer>.ForEach(p => p.Disable());
        }

        public static GameObject GetSpecialObject(int specialObjectId)
        {
            var specialObjects = Instance._specialObjects;

            // An id outside the list gives null.
            return specialObjectId >= 0 && specialObjectId < specialObjects.Count ? specialObjects[specialObjectId] : null;
        }

        public static bool IsUsingTestVideoStreamsData(int videoId)
        {
            return TestVideoStreams.ContainsKey(videoId);
        }

        public static void UseVideoStreamTestData(VideoStreamData videoStreamData)
        {
            TestVideoStreams[videoStreamData.VideoId] = videoStreamData;
            OnVideoStreamsUpdated.Invoke();
        }

        public static void StopUsingTestVideoStreamsData(int videoId)
        {
            // The event fires only when an entry was actually removed.
            if (TestVideoStreams.Remove(videoId))
            {
                OnVideoStreamsUpdated.Invoke();
            }
        }

        private void Awake()
        {
            VideoStreamsVolume = ConfigModel.GetConfig<WorldConfigData>()._startVideoStreamsVolume;
        }

        private void OnEnable()
        {
            SharedModel.DataEvents.AddHandler<VideoStreamsData>(VideoStreamsHandler);
        }

        private void OnDisable()
        {
            SharedModel.DataEvents.RemoveHandler<VideoStreamsData>(VideoStreamsHandler);
        }

        private void Update()
        {
            var activeIds = SharedModel.GetOrInitServer<SpecialObjectsData>(Core.Constants.DataIds.SpecialObjects).ActiveIds;

            for (var i = 0; i < _specialObjects.Count; i++)
            {
                // An object is active exactly when its index is among ActiveIds; empty slots are
                // skipped and SetActive is called only on a mismatch.
                if (_specialObjects[i] != null && _specialObjects[i].activeSelf != activeIds.Contains(i))
                {
                    _specialObjects[i].SetActive(!_specialObjects[i].activeSelf);
                }
            }
        }

        private static void VideoStreamsHandler(VideoStreamsData data)
        {
            OnVideoStreamsUpdated.Invoke();
        }
    }
}
