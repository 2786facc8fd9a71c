/*
 * Session user attribute whose PersistentNames returns a static seven-name array beginning with
 * Universal, the same instance on each call.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionUserDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _sessionUserDataEnumAttributeNames;
        private static readonly string[] _sessionUserDataEnumAttributeNames =
        {
            "Universal",
            "Badge",
            "PlayerRole",
            "Avatar",
            "Sit",
            "RoomArea",
            "VoiceChat"
        };
    }
}
