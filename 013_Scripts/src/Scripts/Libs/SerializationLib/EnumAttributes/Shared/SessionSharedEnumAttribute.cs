/*
 * Session shared attribute whose PersistentNames returns a static one-element array holding only
 * Universal, the same instance on each call.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionSharedDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _sessionSharedDataEnumAttributeNames;
        private static readonly string[] _sessionSharedDataEnumAttributeNames =
        {
            "Universal"
        };
    }
}
