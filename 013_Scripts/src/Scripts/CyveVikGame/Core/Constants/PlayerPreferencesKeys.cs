/*
 * String keys for values kept in player preferences, such as avatar index, localization, voice
 * options and content version. Renaming a key leaves any value saved under the old one unread.
 */
namespace CyveVik.Core.Constants
{
    public static class PlayerPreferencesKeys
    {
        #region Common

        public const string PlayerAvatarIndex = "PlayerAvatarIndex";
        public const string Localization = "Localization";
        public const string Localizations = "Localizations";
        public const string PushToTalk = "PushToTalk";
        public const string NoiseReduction = "NoiseReduction";
        public const string LastContentVersion = "LastContentVersion";

        #endregion

    }
}
