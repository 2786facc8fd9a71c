/*
 * Holds the six-character escape text for an ampersand, not the character.
 */
namespace PrinoNo.CoreLib.Constants
{
    public static class CoreLibUnicodeStrings
    {
        public const string Ampersand = @"\u0026";
    }
}
