/*
 * Supplies one persistent name for server room data enums, held in a static array.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerRoomDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names = { "UniversalServerRoom" };

        public override string[] PersistentNames => Names;
    }
}
