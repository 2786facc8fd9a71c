/*
 * Empty enum container bound to ServerSharedDataEnumAttribute, with no members of its own.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerSharedDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<ServerSharedDataEnumAttribute>
    {
    }
}
