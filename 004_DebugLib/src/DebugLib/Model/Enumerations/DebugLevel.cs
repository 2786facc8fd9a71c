/*
 * Ordered levels compared numerically; Error and Verbose alias Low and Uttermost.
 */
namespace PrinoNo.DebugLib.Model.Enumerations
{
    public enum DebugLevel
    {
        None = 0,
        Low,
        Medium,
        High,
        Uttermost,
        Error = Low,
        Verbose = Uttermost
    }
}
