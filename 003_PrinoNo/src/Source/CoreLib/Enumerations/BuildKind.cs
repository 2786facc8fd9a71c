/*
 * The lowercase members are aliases sharing values, so either name parses equally.
 */
namespace PrinoNo.CoreLib.Enumerations
{
    public enum BuildKind
    {
        Dev,
        PreProd,
        Prod,
        development = Dev,
        preview = PreProd,
        release = Prod,
    }
}
