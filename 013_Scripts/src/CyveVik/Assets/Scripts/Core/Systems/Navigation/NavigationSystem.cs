using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Systems.Navigation.Model.Data;
using PrinoNo.AssFramework.Core.Systems;

namespace CyveVik.Core.Systems.Navigation
{
    /// <summary>
    /// Where my character is in the world: its room and area (told to CommunicationSystem), the locations, the map
    /// </summary>
    public class NavigationSystem : BaseMonoSystem<NavigationSystem>
    {
        public static event Action OnRoomChanged = () => { };
        public static event Action OnAreaChanged = () => { };

        public static int RoomId { get; private set; }
        public static int AreaIndex { get; private set; }
        public static List<int> RoomsToObserve { get; } = new List<int>();

        public static Transform TransformCharacter { get; private set; }

        public static void StartTracking(Transform transformCharacter)
        {
            TransformCharacter = transformCharacter;

            // FILL: track the character's position each frame: when its room or area changes, update RoomId,
            // AreaIndex and RoomsToObserve, raise OnRoomChanged / OnAreaChanged and call
            // CommunicationSystem.HandleRoomChanged / HandleAreaChanged (restart on CommunicationSystem.OnNeedRestartTracking)
        }

        public static void StopTracking()
        {
            TransformCharacter = null;

            // FILL: stop tracking the character's position
        }

        public static void TrackPositionOnce(Vector3 position)
        {
            // FILL: determine the room and area of the position once (before my character exists) and tell them as
            // StartTracking does
        }

        public static LocationData GetLocation(int locationId)
        {
            // FILL: the location of the id (LocationEnum), from the world's data
            return new LocationData();
        }

        public static LocationData GetNearestLocation(Pose pose)
        {
            // FILL: the location nearest to the pose
            return new LocationData();
        }

        public static List<LocationData> GetLocationsForMap()
        {
            // FILL: the locations that the map shows (those with a name on the map)
            return new List<LocationData>();
        }

        public static Texture GetMapTexture()
        {
            // FILL: the map's picture of the world
            return null;
        }

        public static Vector3 GetNormalizedOnTerrain(Vector3 position)
        {
            // FILL: the position within the map's bounds as 0..1 on x and z
            return Vector3.zero;
        }
    }
}
