/*
 * Five persistent names for server shared data enums; each access returns the same static array
 * instance.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.Firestore
{
    public class ServerSharedDataEnumAttribute : BaseFirestoreEnumAttribute
    {
        private static readonly string[] Names =
        {
            "EventSettings", "VideoStreams", "Weather", "SpecialObjects", "Games"
        };

        public override string[] PersistentNames => Names;
    }
}
