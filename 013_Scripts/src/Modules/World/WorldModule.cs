using System;
using UnityEngine;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Model.Shared;
using PrinoNo.AssFramework.Core.Modules;

namespace CyveVik.App.Modules.World
{
    /// <summary>
    /// The world's shared state: its video streams (with the admin's test data), volume, special objects
    /// </summary>
    public class WorldModule : BaseModule<WorldModule>
    {
        public static event Action OnVideoStreamsUpdated = () => { };

        public static float VideoStreamsVolume { get; private set; } = 1f;

        // FILL: the streams that the performers play: the event's VideoStreamsData (SharedModel, id 2) with the admin's
        // test data put in place of the streams of their ids; OnVideoStreamsUpdated when either changes
        public static VideoStreamsData VideoStreams => SharedModel.GetOrInitServer<VideoStreamsData>(2);

        public static void ChangeVideoStreamsVolume(float volume)
        {
            VideoStreamsVolume = volume;

            // FILL: apply the volume to the playing video streams (VideoStreamPerformer) and keep it (WorldConfigData's
            // _startVideoStreamsVolume is the start value)
        }

        public static void HideAllVideoStreams()
        {
            // FILL: stop and hide every video stream performer (when the gameplay ends)
        }

        public static GameObject GetSpecialObject(int specialObjectId)
        {
            // FILL: the world's special object of the id (SpecialObjectEnum), shown while SpecialObjectsData.ActiveIds
            // holds it; null when the world has none
            return null;
        }

        public static bool IsUsingTestVideoStreamsData(int videoId)
        {
            // FILL: whether the admin's test data plays in place of the stream of the id
            return false;
        }

        public static void UseVideoStreamTestData(VideoStreamData videoStreamData)
        {
            // FILL: play the test data in place of the stream of its VideoId (on this client only)
        }

        public static void StopUsingTestVideoStreamsData(int videoId)
        {
            // FILL: go back to the event's data for the stream of the id
        }
    }
}
