/*
 * Enum container that binds the enum library's container logic to GameEnumAttribute.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Gamification.Model.EnumAttributes {
    public class GameEnumContainer : BaseEnumContainer<GameEnumAttribute> { }
}
