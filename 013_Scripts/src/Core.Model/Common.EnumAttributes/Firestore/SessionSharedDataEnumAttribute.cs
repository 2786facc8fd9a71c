/*
 * Empty name list, so this enum has no persistent names, though CanSlidePersistent stays true.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class SessionSharedDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names = { };

        public override string[] PersistentNames => Names;
    }
}
