/*
 * Holds app-wide constants: the product name, numeric helpers, URL prefixes, the stream extension,
 * a connection duration, random id ranges and per-build version strings.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Enumerations;
using UnityEngine;

namespace CyveVik.Core.Constants
{
    public static class Values
    {
        public const string CyveVik = "zMEET";
        public const string CyveVikPrefix = CyveVik + "/";
        public const float Two = 2f;
        public const int Hundred = 100;
        public const int Depth32 = 32;
        /// <summary>
        /// Language names separated by a tab character.
        /// </summary>
        public const string DefaultLocalizations = "English\tУкраїнська";
        public const string HttpPrefix = "http://";
        public const string HttpsPrefix = "https://";
        public const string StreamVideoExtension = ".m3u8";
        public const float ConnectingDuration = 12f;
        
        private const int MinRandomUserId = 500000000;
        private const int MaxRandomUserId = 1000000000;
        private const int MinRandomEventId = 1000;
        private const int MaxRandomEventId = int.MaxValue-1;
        private static readonly Dictionary<BuildKind, string> VersionByBuildKind =
            new Dictionary<BuildKind, string>
            {
                {BuildKind.development, "dev3.49.1"},
                {BuildKind.preview, "pre3.49.0"},
                {BuildKind.release, "3.50.0"},
            };
            
        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound. So user ids fall in 500000000 to
        /// 999999999, and event ids fall in 1000 to int.MaxValue - 2.
        /// </summary>
        public static int RandomUserId => Random.Range(MinRandomUserId, MaxRandomUserId);
        public static int RandomEventId => Random.Range(MinRandomEventId, MaxRandomEventId);

        /// <summary>
        /// Reads the release entry of the table, whatever build is running.
        /// </summary>
        public static string AppVersion => VersionByBuildKind[BuildKind.release];
    }
}
