/*
 * Declares a room-specific attribute type by subclassing BaseEnumAttribute, adding nothing.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Core.Model.Common.EnumAttributes.Room
{
    public class RoomEnumAttribute : BaseEnumAttribute
    {
    }
}
