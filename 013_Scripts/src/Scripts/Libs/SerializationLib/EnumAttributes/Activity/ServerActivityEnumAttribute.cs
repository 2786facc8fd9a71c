/*
 * Declares a base whose CanSlidePersistent is true and a server activity attribute whose
 * PersistentNames returns a fixed static list of six names beginning with Universal; each call
 * returns the same array instance.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public abstract class BaseSerializedDataEnumAttribute : BaseEnumAttribute
    {
        public override bool CanSlidePersistent => true;
    }

    public class ServerActivityDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _serverActivityDataEnumAttributeNames;
        private static readonly string[] _serverActivityDataEnumAttributeNames =
        {
            "Universal",
            "ActivitySettings",
            "ActivityScoreboard",
            
            "ActivityServerCustom0",
            "ActivityServerCustom1",
            "ActivityServerCustom2"
        };
    }
}
