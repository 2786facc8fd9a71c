/*
 * URL prefixes indexed by localization id; the first entry is empty.
 */
namespace CyveVik.Core.Modules.Localization.Constants
{
    public static class LocalizationValues
    {
        public static readonly string[] UrlPrefixes = {"", "ua."};
    }
}
