/*
 * Supplies the persistent names for game ids; GamesStatesModel counts this enum to decide which
 * game ids it reconciles.
 */
using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Gamification.Model.EnumAttributes {
    public class GameEnumAttribute : DefaultEnumAttribute {
        private static readonly string[] Names = {
            "DefaultGathering",
            "DefaultSnowballs"
        };

        public override string[] PersistentNames { get { return Names; } }
    }
}
