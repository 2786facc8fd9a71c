/*
 * Server shared attribute whose PersistentNames returns a static six-name array beginning with
 * Universal; the same instance is returned on each call.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class ServerSharedDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _roomDataEnumAttributeNames;
        private static readonly string[] _roomDataEnumAttributeNames =
        {
            "Universal",
            "EventSettings",
            "VideoStreams",
            "Weather",
            "SpecialObjects",
            "Games"
        };
    }
}
