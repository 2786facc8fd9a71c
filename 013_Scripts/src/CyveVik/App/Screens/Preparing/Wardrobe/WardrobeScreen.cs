/*
 * Wardrobe screen that adds nothing to BasePreparingScreen.
 */
namespace CyveVik.App.Screens.Preparing.Wardrobe {
	public class WardrobeScreen : BasePreparingScreen {
	}
}
