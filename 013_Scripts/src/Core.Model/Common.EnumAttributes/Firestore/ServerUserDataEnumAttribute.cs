/*
 * Supplies one persistent name for server user data enums, held in a static array.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerUserDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names = { "UniversalServerUser" };

        public override string[] PersistentNames => Names;
    }
}
