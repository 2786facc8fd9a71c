/*
 * Lists twelve persistent player role names, starting with Reserved. Unlike the Firestore enums,
 * it derives from BaseEnumAttribute directly and sets CanSlidePersistent itself.
 */
namespace CyveVik.Core.Model.Common.EnumAttributes.PlayerRole
{
    public class PlayerRoleEnumAttribute : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumAttribute
    {
        private static readonly string[] Names =
        {
            "Reserved", "Admin", "VideoStreamsAdmin", "PresentationsAdmin", "PlayerRolesAdmin", "WeatherAdmin", "SpecialObjectsAdmin", "EventSettingsAdmin", "GameAdmin", "Speaker", "WantsAsk", "Ask"
        };

        public override string[] PersistentNames => Names;
        public override bool CanSlidePersistent => true;
    }
}
