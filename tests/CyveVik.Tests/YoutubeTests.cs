/*
 * Tests the video URL lookup by serving a prepared get_video_info response from a temporary folder
 * mapped to the host of the video-info URL. Each test instance resets the engine and creates its
 * own folder, which Dispose deletes. Request writes the response, starts the lookup and steps
 * engine frames until one of its callbacks stores a result.
 */
using System;
using System.IO;
using PrinoNo.YoutubeLib.Constants;
using PrinoNo.YoutubeLib.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class YoutubeTests : IDisposable
    {
        /// <summary>
        /// The 480 URL holds a JSON-escaped ampersand, which the expected result shows decoded as
        /// "&amp;".
        /// </summary>
        private const string Formats =
            "{\"streamingData\":{\"formats\":[" +
            "{\"url\":\"https://v.test/720\",\"height\":720}," +
            "{\"url\":\"https://v.test/360\",\"height\":360}," +
            "{\"url\":\"https://v.test/480?id=1\\u0026itag=18\",\"height\":480}]}}";

        private const string Live =
            "{\"videoDetails\":{\"isLive\":true},\"streamingData\":{" +
            "\"hlsManifestUrl\":\"https://manifest.test/hls/index.m3u8\"}}";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "yt-" + Guid.NewGuid().ToString("N"));

        public YoutubeTests()
        {
            Engine.Reset();
            Directory.CreateDirectory(_folder);
            // The URL is built from the library's format string with the id "id", and only its
            // host is mapped to the folder.
            Web.Hosts[new Uri(string.Format(YoutubeLibValues.GetVideoInfo, "id")).Host] = _folder;
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private string Request(string playerResponse, int height)
        {
            // A null response writes no file, so the lookup's request fails in this instance's
            // fresh folder.
            if (playerResponse != null)
            {
                // The response is form-encoded: status, the player response escaped with
                // EscapeDataString, and an empty reason.
                File.WriteAllText(Path.Combine(_folder, "get_video_info"),
                    "status=ok&player_response=" + Uri.EscapeDataString(playerResponse) + "&reason=");
            }

            string result = null;
            var holder = new GameObject("Holder").AddComponent<Holder>();
            YoutubeUtil.GetVideoOrLiveStreamUrl(holder, "id", height, url => result = url, () => result = "error");
            // The lookup gets at most ten frames; if neither callback has run by then, null is
            // returned and the assertion fails.
            for (var frame = 0; frame < 10 && result == null; frame++)
            {
                Engine.Frame();
            }
            return result;
        }

        /// <summary>
        /// For 400, the formats at least that high are 720 and 480, and the smallest is 480. For
        /// 1080, none is high enough, so the highest, 720, is used.
        /// </summary>
        [Theory]
        [InlineData(400, "https://v.test/480?id=1&itag=18")]
        [InlineData(1080, "https://v.test/720")]
        public void Video_PicksTheSmallestFormatAtLeastAsHighAsRequested_ElseTheHighest(int height, string expected)
        {
            Assert.Equal(expected, Request(Formats, height));
        }

        [Fact]
        public void LiveStream_GivesTheHlsManifestUrl()
        {
            Assert.Equal("https://manifest.test/hls/index.m3u8", Request(Live, 720));
        }

        [Fact]
        public void FailedRequest_CallsOnError()
        {
            Assert.Equal("error", Request(null, 720));
        }

        [Fact]
        public void UnavailableVideo_WithoutFormats_CallsOnError()
        {
            // The status is ERROR and there is no streamingData, so no URL can be chosen.
            Assert.Equal("error", Request("{\"playabilityStatus\":{\"status\":\"ERROR\"}}", 720));
        }
    }
}
