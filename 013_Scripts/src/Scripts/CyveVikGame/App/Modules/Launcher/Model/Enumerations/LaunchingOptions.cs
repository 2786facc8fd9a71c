/*
 * Launch flags held as bits. DisableFb is bit 0, so options combine with bitwise OR.
 */
namespace CyveVik.App.Modules.Launcher.Model.Enumerations
{
    public enum LaunchingOptions
    {
        None = 0,
        DisableFb = 1 << 0
    }
}
