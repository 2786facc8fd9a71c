/*
 * Spin modes for input control; None is the default, zero value.
 */
namespace CyveVik.App.Model.InputControl.Enumerations
{
    public enum SpinMode
    {
        None,
        Hand,
        Head
    }
}
