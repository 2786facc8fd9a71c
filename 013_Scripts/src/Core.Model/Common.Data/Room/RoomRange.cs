/*
 * Inclusive range of room ids. Example: start 2 and end 5 contain both 2 and 5. GetName joins the
 * two ends' enum names with an underscore.
 */
using CyveVik.Core.Model.Common.EnumAttributes.Room;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Model.Common.Data.Room
{
    [System.Serializable]
    public class RoomRange
    {
        [RoomEnum] public int _start;
        [RoomEnum] public int _end;

        public bool Contains(int roomId) => roomId >= _start && roomId <= _end;

        public string GetName() => EnumModel.GetEnumName<RoomEnumAttribute>(_start) + "_" + EnumModel.GetEnumName<RoomEnumAttribute>(_end);
    }
}
