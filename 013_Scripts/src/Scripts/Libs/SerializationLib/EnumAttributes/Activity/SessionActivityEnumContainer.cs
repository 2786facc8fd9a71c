/*
 * Binds BaseEnumContainer to the session activity attribute; declares no members of its own.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionActivityDataEnumContainer : BaseEnumContainer<SessionActivityDataEnumAttribute>
    {
    }
}
