/*
 * Builds the folders where the app saves video, photos, contacts and greeting cards. On an OSX
 * build, all four properties return the downloads folder. On every other build, each is a
 * subfolder of a folder named by Values.CyveVik on the user's desktop.
 */
using System;
using System.IO;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.FoldersLib;

namespace CyveVik.Core.Constants
{
    public static class Paths
    {
        private const string Video = nameof(Video);
        private const string Photo = nameof(Photo);
        private const string Contacts = nameof(Contacts);
        private const string GreetingCards = nameof(GreetingCards);

        /// <summary>
        /// Read once when the class is first used. The public properties are recomputed on each
        /// access but reuse this base.
        /// </summary>
        private static readonly string DesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private static readonly string CyveVikDesktopPath = Path.Combine(DesktopPath, Values.CyveVik);

        public static string CyveVikVideoPath => ApplicationUtil.IsOsxCompilationPlatform
            ? FoldersWrapper.GetDownloadsPath()
            : Path.Combine(CyveVikDesktopPath, Video);

        public static string CyveVikPhotoPath => ApplicationUtil.IsOsxCompilationPlatform
            ? FoldersWrapper.GetDownloadsPath()
            : Path.Combine(CyveVikDesktopPath, Photo);

        public static string CyveVikContactsPath => ApplicationUtil.IsOsxCompilationPlatform
            ? FoldersWrapper.GetDownloadsPath()
            : Path.Combine(CyveVikDesktopPath, Contacts);

        public static string CyveVikGreetingCardsPath => ApplicationUtil.IsOsxCompilationPlatform
            ? FoldersWrapper.GetDownloadsPath()
            : Path.Combine(CyveVikDesktopPath, GreetingCards);
    }
}
