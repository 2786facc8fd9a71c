/*
 * Enum attribute that defines the fixed list of named activity slots, exposed through
 * PersistentNames. The container type lets serialized fields use these slots as an enum.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Activities.Model.EnumAttributes
{
    public class ActivitiesSlotsEnumAttribute : BaseEnumAttribute
    {
        private static readonly string[] Names =
        {
            "RightPanel",
            "OtherUserSubview",
            "Badge",
            "GameScreenSubviews",
            "ChatButtons",
            "ActionsPanel",
            "MyCharacter",
            "OtherCharacter",
            "ChatTopPanel",
            "AdminSubviews",
            "Legacy_GameScreenSubviews",
            "TutorialPages"
        };

        public override string[] PersistentNames => Names;
        /// <summary>
        /// The meaning of CanSlidePersistent is defined by BaseEnumAttribute.
        /// </summary>
        public override bool CanSlidePersistent => true;
    }

    /// <summary>
    /// Container that binds BaseEnumContainer to the slots attribute. It has no members of its own.
    /// </summary>
    public class ActivitiesSlotsEnumContainer : BaseEnumContainer<ActivitiesSlotsEnumAttribute>
    {
    }
}
