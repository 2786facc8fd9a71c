/*
 * Server user attribute whose PersistentNames returns a static one-element array holding only
 * Universal, the same instance on each call.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class ServerUserDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _roomDataEnumAttributeNames;
        private static readonly string[] _roomDataEnumAttributeNames =
        {
            "Universal"
        };
    }
}
