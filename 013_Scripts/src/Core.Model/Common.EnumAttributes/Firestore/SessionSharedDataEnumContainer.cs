/*
 * Empty enum container bound to SessionSharedDataEnumAttribute, defining nothing of its own.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class SessionSharedDataEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<SessionSharedDataEnumAttribute>
    {
    }
}
