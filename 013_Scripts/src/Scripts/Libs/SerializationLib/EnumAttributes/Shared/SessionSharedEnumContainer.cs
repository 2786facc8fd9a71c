/*
 * Binds BaseEnumContainer to the session shared attribute; declares no members of its own.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionSharedDataEnumContainer : BaseEnumContainer<SessionSharedDataEnumAttribute>
    {
    }
}
