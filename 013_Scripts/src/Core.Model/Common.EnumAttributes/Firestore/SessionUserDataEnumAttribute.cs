/*
 * Seven persistent names for session user data enums, returned from one static array that all
 * accesses share.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class SessionUserDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names =
        {
            "UniversalSessionUser", "Badge", "PlayerRole", "Avatar", "Sit", "RoomArea", "VoiceChat"
        };

        public override string[] PersistentNames => Names;
    }
}
