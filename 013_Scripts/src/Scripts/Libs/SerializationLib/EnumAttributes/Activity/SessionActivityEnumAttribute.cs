/*
 * Session activity attribute inheriting CanSlidePersistent true from the shared base;
 * PersistentNames returns the same static four-name array on each call, beginning with Universal.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Libs.SerializationLib.EnumAttributes
{
    public class SessionActivityDataEnumAttribute : BaseSerializedDataEnumAttribute
    {
        public override string[] PersistentNames => _sessionActivityDataEnumAttributeNames;
        private static readonly string[] _sessionActivityDataEnumAttributeNames =
        {
            "Universal",
            
            "ActivitySessionCustom0",
            "ActivitySessionCustom1",
            "ActivitySessionCustom2"
        };
    }
}
