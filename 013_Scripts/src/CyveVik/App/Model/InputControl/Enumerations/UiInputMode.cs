/*
 * UI input modes; Hud is the default, zero value.
 */
namespace CyveVik.App.Model.InputControl.Enumerations
{
    public enum UiInputMode
    {
        Hud,
        Middle,
        Top,
        Popup
    }
}
