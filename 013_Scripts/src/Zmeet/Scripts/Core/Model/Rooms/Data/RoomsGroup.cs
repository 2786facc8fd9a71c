/*
 * A set of rooms given as single ids and as ranges. A room belongs to the group if either part
 * contains it.
 */
using System;
using System.Collections.Generic;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using UnityEngine;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Model.Rooms.Data
{
    [Serializable]
    public class RoomsGroup
    {
        [RoomEnum][SerializeField] private List<int> _rooms = new List<int>();
        [SerializeField] private List<RoomRange> _roomRanges = new List<RoomRange>();


        public bool Contains(int roomId)
        {
            return _rooms.Contains(roomId) || _roomRanges.Exists(r => r.Contains(roomId));
        }

        /// <summary>
        /// Names the first single room, or the first range when there are no single rooms, adding
        /// an ellipsis when more entries of that kind follow. Returns an empty string when the
        /// group has neither.
        /// </summary>
        public string GetName()
        {
            if (_rooms.Count > 0)
            {
                var names = _rooms.ConvertAll(EnumModel.GetEnumName<RoomEnumAttribute>);
                return names[0] + (names.Count > 1 ? "…" : string.Empty);
            }
            
            if (_roomRanges.Count > 0)
            {
                return _roomRanges[0].GetName() + (_roomRanges.Count > 1 ? "…" : string.Empty);
            }

            return string.Empty;
        }
    }
}
