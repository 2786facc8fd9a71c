/*
 * Two persistent names for session room data enums, returned from one shared static array.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class SessionRoomDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names = { "UniversalSessionRoom", "Presentation" };

        public override string[] PersistentNames => Names;
    }
}
