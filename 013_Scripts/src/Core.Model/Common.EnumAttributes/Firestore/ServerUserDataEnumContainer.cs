/*
 * Empty enum container bound to ServerUserDataEnumAttribute; it inherits everything from its base.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerUserDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<ServerUserDataEnumAttribute>
    {
    }
}
