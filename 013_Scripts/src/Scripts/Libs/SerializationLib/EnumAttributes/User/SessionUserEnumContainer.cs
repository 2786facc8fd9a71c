/*
 * Binds BaseEnumContainer to the session user attribute; declares no members of its own.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionUserDataEnumContainer : BaseEnumContainer<SessionUserDataEnumAttribute>
    {
    }
}
