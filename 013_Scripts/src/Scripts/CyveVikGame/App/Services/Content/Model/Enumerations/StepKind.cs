/*
 * Kinds of content loading step. They are numbered in the listed order, from the dependencies
 * object through localization and characters to the game scene.
 */
namespace CyveVik.App.Services.Content.Model.Enumerations
{
    public enum StepKind
    {
        DependenciesObject = 0,
        Localization = 1,
        CharacterAssets = 2,
        CharactersDependencies = 3,
        PreparingSceneDependencies = 4,
        PreparingScene = 5,
        GameSceneDependencies = 6,
        GameScene = 7
    }
}
