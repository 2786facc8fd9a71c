/*
 * Tracks which room and area a position falls in and reports each change to CommunicationSystem
 * and the static events. While a character transform is set, Update feeds its position into
 * tracking each frame; TrackPositionOnce does one check for a given position. The scene instance
 * supplies the room areas, locations, terrain and map that the static lookups read, so those need
 * the instance to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.Core.Model.Rooms.Data;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation.Model.Data;
using PrinoNo.AssFramework.Core.Systems;

namespace CyveVik.Core.Systems.Navigation
{
    /// <summary>
    /// Where my character is in the world: its room and area (told to CommunicationSystem), the locations, the map.
    /// The scene holds the world's rooms with their areas, its locations and the terrain that the map shows
    /// </summary>
    public class NavigationSystem : BaseMonoSystem<NavigationSystem>
    {
        public static event Action OnRoomChanged = () => { };
        public static event Action OnAreaChanged = () => { };

        public static int RoomId { get; private set; }
        public static int AreaIndex { get; private set; }
        /// <summary>
        /// Cleared and refilled on each room change, it begins with the current room; the same list
        /// instance is handed to CommunicationSystem.
        /// </summary>
        public static List<int> RoomsToObserve { get; } = new List<int>();

        public static Transform TransformCharacter { get; private set; }

        [SerializeField] private List<RoomAreasData> _roomsAreas = new List<RoomAreasData>();
        [SerializeField] private List<LocationData> _locations = new List<LocationData>();
        [SerializeField] private Transform _transformTerrain;
        [SerializeField] private Texture _textureMap;

        /// <summary>
        /// Set on a restart or a one-off check, so the next tracked position reports its room even
        /// when the room id is unchanged.
        /// </summary>
        private static bool _needTellRoom;

        //#####################################################

        private void Update()
        {
            if (TransformCharacter != null)
            {
                TrackPosition(TransformCharacter.position);
            }
        }

        //#####################################################

        public static void StartTracking(Transform transformCharacter)
        {
            TransformCharacter = transformCharacter;

            // Removing before adding keeps a repeated StartTracking from subscribing the handler
            // twice.
            CommunicationSystem.OnNeedRestartTracking -= RestartTracking;
            CommunicationSystem.OnNeedRestartTracking += RestartTracking;
        }

        public static void StopTracking()
        {
            TransformCharacter = null;

            CommunicationSystem.OnNeedRestartTracking -= RestartTracking;
        }

        public static void TrackPositionOnce(Vector3 position)
        {
            _needTellRoom = true;
            TrackPosition(position);
        }

        public static LocationData GetLocation(int locationId)
        {
            var locations = Instance._locations;
            // An out-of-range id gives an empty LocationData, whose GetRandomPose returns the
            // identity pose and whose GetCenter returns zero.
            return locationId >= 0 && locationId < locations.Count ? locations[locationId] : new LocationData();
        }

        public static LocationData GetNearestLocation(Pose pose)
        {
            // Nearest by squared distance to each location's center; with no locations an empty
            // LocationData is returned.
            return Instance._locations
                .OrderBy(l => (l.GetCenter() - pose.position).sqrMagnitude)
                .FirstOrDefault() ?? new LocationData();
        }

        public static List<LocationData> GetLocationsForMap()
        {
            return Instance._locations.FindAll(l => !string.IsNullOrEmpty(l._nameOnMapLocalizationId));
        }

        public static Texture GetMapTexture()
        {
            return Instance._textureMap;
        }

        public static Vector3 GetNormalizedOnTerrain(Vector3 position)
        {
            return Instance._transformTerrain.InverseTransformPoint(position);
        }

        //#####################################################

        private static void RestartTracking()
        {
            _needTellRoom = true;
        }

        private static void TrackPosition(Vector3 position)
        {
            // Rooms are tried in ascending _order, and the first whose area index for the position
            // is non-zero wins, so overlapping rooms go to the lower order and zero means outside.
            var roomAreas = Instance._roomsAreas
                .OrderBy(r => r._order)
                .FirstOrDefault(r => r.GetAreaIndexFor(position) != 0);

            // Outside every room the last room and area stay as they were and nothing is reported.
            if (roomAreas == null)
            {
                return;
            }

            var areaIndex = roomAreas.GetAreaIndexFor(position);

            // A room change or forced report goes through ChangeRoom; otherwise only an area
            // change is reported, e.g. moving from area 2 to 3 in one room calls
            // HandleAreaChanged(3, ...) and OnAreaChanged but not OnRoomChanged.
            if (_needTellRoom || roomAreas._roomId != RoomId)
            {
                _needTellRoom = false;
                ChangeRoom(roomAreas, areaIndex);
            }
            else if (areaIndex != AreaIndex)
            {
                AreaIndex = areaIndex;
                CommunicationSystem.HandleAreaChanged(areaIndex, roomAreas.GetNearbyAreasIndices(areaIndex));
                OnAreaChanged.Invoke();
            }
        }

        private static void ChangeRoom(RoomAreasData roomAreas, int areaIndex)
        {
            RoomId = roomAreas._roomId;
            AreaIndex = areaIndex;

            RoomsToObserve.Clear();
            RoomsToObserve.Add(RoomId);
            if (SharedModel.EventSettings.UseNearbyRooms)
            {
                // The current room is filtered out so it is not listed twice.
                RoomsToObserve.AddRange(roomAreas._roomsToObserve.Where(r => r != RoomId));
            }

            // CommunicationSystem hears of the change before the room and area events fire.
            CommunicationSystem.HandleRoomChanged(RoomId, RoomsToObserve, areaIndex, roomAreas.GetNearbyAreasIndices(areaIndex));
            OnRoomChanged.Invoke();
            OnAreaChanged.Invoke();
        }
    }
}
