/*
 * Declares the persistent names of the gamification slots that GamificationItemData's _slotsId
 * refers to, and sets CanSlidePersistent to true. PersistentNames returns this array unchanged, in
 * declaration order.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Gamification.Model.EnumAttributes {
    public class GamificationSlotsEnumAttribute : BaseEnumAttribute {
        private static readonly string[] Names = {
            "RightPanel",
            "OtherUserSubview",
            "Badge",
            "GameScreenSubviews",
            "ChatButtons",
            "ActionsPanel",
            "MyCharacter",
            "OtherCharacter",
            "TopPanel",
            "AdminSubviews",
        };

        public override string[] PersistentNames { get { return Names; } }
        public override bool CanSlidePersistent { get { return true; } }
    }
}
