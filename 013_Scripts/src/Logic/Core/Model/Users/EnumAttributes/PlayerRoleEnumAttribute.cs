/*
 * Attribute that supplies a fixed list of twelve player role names as its persistent names and
 * allows sliding, plus an enum container typed on it. The role id lists in PlayerRolesConfigData
 * are marked with this attribute.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Core.Model.Users.EnumAttributes
{
    public class PlayerRoleEnumAttribute : BaseEnumAttribute
    {
        private static readonly string[] Names =
        {
            "Reserved",
            "Admin",
            "VideoStreamsAdmin",
            "PresentationsAdmin",
            "PlayerRolesAdmin",
            "WeatherAdmin",
            "SpecialObjectsAdmin",
            "EventSettingsAdmin",
            "GameAdmin",
            "Speaker",
            "WantsAsk",
            "Ask"
        };

        public override string[] PersistentNames => Names;
        public override bool CanSlidePersistent => true;
    }

    public class PlayerRoleEnumContainer : BaseEnumContainer<PlayerRoleEnumAttribute>
    {
    }
}
