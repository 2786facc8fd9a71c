/*
 * Enum container that binds the enum library's container logic to GamificationSlotsEnumAttribute.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Gamification.Model.EnumAttributes {
    public class GamificationSlotsEnumContainer : BaseEnumContainer<GamificationSlotsEnumAttribute> { }
}
