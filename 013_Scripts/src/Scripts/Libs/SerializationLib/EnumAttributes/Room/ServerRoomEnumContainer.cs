/*
 * Binds BaseEnumContainer to the server room attribute; declares no members of its own.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class ServerRoomDataEnumContainer : BaseEnumContainer<ServerRoomDataEnumAttribute>
    {
    }
}
