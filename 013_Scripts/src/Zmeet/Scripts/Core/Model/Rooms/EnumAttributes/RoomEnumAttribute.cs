/*
 * An empty attribute type for room ids and its matching container type.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Core.Model.Rooms.EnumAttributes
{
    public class RoomEnumAttribute : BaseEnumAttribute
    {
    }

    public class RoomEnumContainer : BaseEnumContainer<RoomEnumAttribute>
    {
    }
}
