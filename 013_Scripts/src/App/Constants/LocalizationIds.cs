/*
 * Holds localization keys; each string equals its own constant's name through nameof.
 */
namespace CyveVik.App.Constants
{
    public static class LocalizationIds
    {
        public const string YourPhotoSaved = nameof(YourPhotoSaved);
        public const string YourVideoSaved = nameof(YourVideoSaved);
        public const string ContactsSaved = nameof(ContactsSaved);
        public const string GreetingCardSaved = nameof(GreetingCardSaved);
    }
}
