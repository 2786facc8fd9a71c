/*
 * Holds a right angle in degrees for the UI code to share.
 */
namespace PrinoNo.UILib.Utils
{
    public static class Constants
    {
        public const float NinetyDegrees = 90f;
    }
}
