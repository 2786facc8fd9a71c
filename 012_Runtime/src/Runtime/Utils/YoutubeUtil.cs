/*
 * Turns a video id into a playable URL asynchronously. A coroutine on the caller's MonoBehaviour
 * downloads the info text. A live-stream branch then cuts out the manifest URL, while a video
 * branch parses the formats list and picks one entry by height. Both paths end in DispatchResult,
 * where an empty string selects onError and any other string selects onComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using PrinoNo.YoutubeLib.Constants;
using PrinoNo.YoutubeLib.Data;

namespace PrinoNo.YoutubeLib.Utils
{
    public static class YoutubeUtil
    {
        public static void GetVideoOrLiveStreamUrl(
            MonoBehaviour coroutineHolder,
            string videoId, 
            int requestedHeight,
            Action<string> onComplete, 
            Action onError)
        {
            // The coroutine runs on coroutineHolder, so destroying or deactivating that object
            // stops it, and then neither callback runs.
            coroutineHolder.StartCoroutine(GetVideoOrLiveStreamUrlCoroutine(
                videoId, requestedHeight, onComplete, onError));
        }

        private static IEnumerator GetVideoOrLiveStreamUrlCoroutine(
            string videoId,
            int requestedHeight,
            Action<string> onComplete, 
            Action onError)
        {
            var infoUrl = string.Format(
                YoutubeLibValues.GetVideoInfo, videoId);
            // Stays empty when the request fails, which DispatchResult turns into onError.
            var videoOrStreamUrl = string.Empty;

            var request = UnityWebRequest.Get(infoUrl);

            yield return request.SendWebRequest();

            if (request.isDone && request.result == UnityWebRequest.Result.Success)
            {
                var text = request.downloadHandler.text;
                var indexHls = text.IndexOf(
                    YoutubeLibValues.HlsManifestUrl,
                    StringComparison.OrdinalIgnoreCase);
                // A manifest key anywhere in the response selects the live-stream branch, even if
                // a formats list is also present.
                if (indexHls >= 0)
                {
                    // Live stream.
                    videoOrStreamUrl = 
                        GetLiveStreamUrl(text, indexHls);
                }
                else
                {
                    // Video.
                    var formatInfos = GetFormats(text);
                    videoOrStreamUrl =
                        GetVideoUrl(formatInfos, requestedHeight);
                }
            }

            DispatchResult(videoOrStreamUrl, onComplete, onError);
        }

        private static string GetLiveStreamUrl(string text, int indexHls)
        {
            // The cut runs from the manifest key through the end of the first m3u8 in the text;
            // after unescaping, only what follows the last quote is kept, so key":"ADDRESS.m3u8
            // yields ADDRESS.m3u8.
            var indexM3U8 = text.IndexOf(
                YoutubeLibValues.M3U8,
                StringComparison.OrdinalIgnoreCase);
            text = text.Substring(indexHls, indexM3U8 - indexHls
                + YoutubeLibValues.M3U8.Length);

            text = UnityWebRequest.UnEscapeURL(text);

            var startUrlIndex = text.LastIndexOf(YoutubeLibValues.Quote) + 1;
            return text.Substring(startUrlIndex, text.Length - startUrlIndex);
        }

        private static List<FormatInfo> GetFormats(string text)
        {
            // The cut starts this many characters before the formats key, so the characters in
            // front of the key go into the parsed text.
            var space = 3;
            var leftIndex = text.IndexOf(
                YoutubeLibValues.Formats, StringComparison.OrdinalIgnoreCase);
            // A null result makes GetVideoUrl return an empty string, which leads to onError.
            if (leftIndex < 0)
            {
                return null;
            }
            // The end marker is searched from the key onward, so an earlier occurrence cannot end
            // the cut.
            var rightIndex = text.IndexOf(
                YoutubeLibValues.EscapedFormatsRight,
                leftIndex, StringComparison.OrdinalIgnoreCase);
            if (rightIndex < 0)
            {
                return null;
            }

            text = text.Substring(leftIndex - space, rightIndex - leftIndex 
                + space + YoutubeLibValues.EscapedFormatsRight.Length);

            text = UnityWebRequest.UnEscapeURL(text);
            // Escaped ampersands inside the URL values become literal ones.
            text = text.Replace(YoutubeLibValues.AmpersandUnicode, 
                YoutubeLibValues.Ampersand);
            // The braces wrap the member into an object that JsonUtility can map onto FormatsData
            // by field name.
            return JsonUtility.FromJson<FormatsData>("{" + text + "}").formats;
        }

        private static string GetVideoUrl(List<FormatInfo> formats, int requestedHeight)
        {
            if (formats != null && formats.Count > 0)
            {
                // Sorting reorders the caller's list in place. With heights 360, 720 and 1080, a
                // request for 480 finds 720, and a request for 2160 falls back to 1080, the
                // tallest.
                formats.Sort((lhs, rhs) => lhs.height.CompareTo(rhs.height));
                var formatInfo = formats.Find(f => f.height >= requestedHeight);
                formatInfo = formatInfo ?? formats[formats.Count - 1];
                return formatInfo.url;
            }

            return string.Empty;
        }

        private static void DispatchResult(string videoOrStreamUrl,
            Action<string> onComplete, Action onError)
        {
            // Either callback may be null and is then skipped.
            if (videoOrStreamUrl.Length > 0)
            {
                onComplete?.Invoke(videoOrStreamUrl);
            }
            else
            {
                onError?.Invoke();
            }
        }
    }
}
