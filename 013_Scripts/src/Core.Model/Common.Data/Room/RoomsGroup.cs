/*
 * Set of room ids given as single rooms plus inclusive ranges; a room belongs to the set if either
 * list matches it.
 */
using System.Collections.Generic;
using CyveVik.Core.Model.Common.EnumAttributes.Room;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Model.Common.Data.Room
{
    [System.Serializable]
    public class RoomsGroup
    {
        [RoomEnum, UnityEngine.SerializeField] private List<int> _rooms = new();
        [UnityEngine.SerializeField] private List<RoomRange> _roomRanges = new();

        public bool Contains(int roomId) => _rooms.Contains(roomId) || _roomRanges.Exists((r) => r.Contains(roomId));

        /// <summary>
        /// Uses the first single room's name when any exist, ignoring the ranges entirely. Example:
        /// rooms [3] with two ranges gives room 3's name with no ellipsis. The result is empty when
        /// both lists are empty.
        /// </summary>
        public string GetName()
        {
            if (_rooms.Count > 0)
            {
                List<string> roomNames = _rooms.ConvertAll(EnumModel.GetEnumName<RoomEnumAttribute>);
                return roomNames[0] + (roomNames.Count > 1 ? "…" : string.Empty);
            }

            if (_roomRanges.Count > 0)
                return _roomRanges[0].GetName() + (_roomRanges.Count > 1 ? "…" : string.Empty);

            return string.Empty;
        }
    }
}
