/*
 * One parsed format entry; GetVideoUrl ranks entries by height and returns url.
 */
using System;

namespace PrinoNo.YoutubeLib.Data
{
    [Serializable]
    public class FormatInfo
    {
        public string url;
        public int height;
    }
}
