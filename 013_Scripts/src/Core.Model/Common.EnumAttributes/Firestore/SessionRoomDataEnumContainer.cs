/*
 * Empty enum container bound to SessionRoomDataEnumAttribute, relying entirely on its base class.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class SessionRoomDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<SessionRoomDataEnumAttribute>
    {
    }
}
