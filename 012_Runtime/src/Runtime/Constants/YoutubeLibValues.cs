/*
 * Request template and text markers that YoutubeUtil searches for, cuts at and replaces when it
 * pulls a playable URL out of the downloaded response.
 */
namespace PrinoNo.YoutubeLib.Constants
{
    public static class YoutubeLibValues
    {
        /// <summary>
        /// Both {0} slots receive the same video id.
        /// </summary>
        public const string GetVideoInfo =
            "https://www.youtube.com/get_video_info?video_id={0}&html5=1&el=embedded&eurl=https://youtube.googleapis.com/v/{0}";
        public const string HlsManifestUrl = "hlsManifestUrl";
        public const string M3U8 = "m3u8";
        public const string Formats = "formats";
        public const char Quote = '"';
        public const string AmpersandUnicode = @"\u0026";
        public const string Ampersand = "&";
        public const string EscapedFormatsRight = "%5d";
    }
}
