/*
 * Session room attribute whose PersistentNames returns a static one-element array holding only
 * Universal, the same instance on each call.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionRoomDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _sessionRoomDataEnumAttributeNames;
        private static readonly string[] _sessionRoomDataEnumAttributeNames =
        {
            "Universal"
        };
    }
}
