/*
 * Composes the app's web addresses from a shared content-delivery base. Desktop builds reach that
 * base over plain http and all other builds over https. The launch settings address appends the
 * build kind text and a platform suffix.
 */
using PrinoNo.CoreLib.Constants;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Constants
{
    public static class Urls
    {
        public const string CyveVikLauncherDeepLink = "zmeetlauncher://";
        
        public const string FacebookAvatarPage = "https://fb-avatar.zmeet.example/?userId={0}&name={1}";

        public static string Dlc => CdnBase + "/Dlc";

        public static string LaunchingDataUrl => CdnBase + "/Settings/" + CoreLibSettings.BuildKindText + LaunchingSuffix;

        private static string CdnPrefix => ApplicationUtil.IsDesktopCompilationPlatform ? Values.HttpPrefix : Values.HttpsPrefix;
        
        /// <summary>
        /// Checked in order: OSX, Windows, iOS. Any other platform falls through to Android.
        /// </summary>
        private static string LaunchingSuffix => ApplicationUtil.IsOsxCompilationPlatform
            ? "OSX"
            : ApplicationUtil.IsWinCompilationPlatform
                ? "Win"
                : ApplicationUtil.IsIosCompilationPlatform
                    ? "IOS"
                    : "Android";

        private static string CdnBase => CdnPrefix + "static-content-cdn.example";
    }
}
