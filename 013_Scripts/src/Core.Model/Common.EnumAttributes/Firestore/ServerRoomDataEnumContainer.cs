/*
 * Empty enum container bound to ServerRoomDataEnumAttribute; all of its behaviour comes from the
 * base.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerRoomDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<ServerRoomDataEnumAttribute>
    {
    }
}
