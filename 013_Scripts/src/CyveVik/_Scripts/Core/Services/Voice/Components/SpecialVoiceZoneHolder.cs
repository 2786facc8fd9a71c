/*
 * Renames the holder's game object from its voice zone data each time the enum reaction runs.
 */
using CyveVik.Core.Model.Rooms.EnumAttributes;
using CyveVik.Core.Services.Voice.Model.Data;
using PrinoNo.CoreLib.Patterns.DataHolder;
using PrinoNo.EnumLib.Model;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Core.Services.Voice.Components
{
    public class SpecialVoiceZoneHolder : ListedDataHolder<SpecialVoiceZoneData>, IWithEnumWhoReacts
    {
        void IWithEnumWhoReacts.ReactOnEnumChanged()
        {
            int roomId = HolderTarget._roomId;
            string roomName = EnumModel.GetEnumName<RoomEnumAttribute>(roomId);
            // For room 3 with areas 1 to 255, the name becomes 3_1_255_ followed by the room's
            // enum name.
            name = $"{roomId}_{HolderTarget._startAreaIndex}_{HolderTarget._endAreaIndex}_{roomName}";
        }
    }
}
