/*
 * An inclusive range of room ids, named by its two end rooms joined with an underscore.
 */
using System;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using PrinoNo.EnumLib.Model;


namespace CyveVik.Core.Model.Rooms.Data
{
    [Serializable]
    public class RoomRange
    {
        [RoomEnum]
        public int _start;

        [RoomEnum]
        public int _end;

        public bool Contains(int roomId)
        {
            // Both ends count. A start above the end contains no room.
            return roomId >= _start && roomId <= _end;
        }

        public string GetName()
        {
            return EnumModel.GetEnumName<RoomEnumAttribute>(_start) +
                "_" +
                EnumModel.GetEnumName<RoomEnumAttribute>(_end);
        }
    }
}
