/*
 * Firestore-serialized description of one video stream, with primary and alternative YouTube ids
 * or direct URLs, playback settings and optional chroma-key data. VideoStreamsData is the
 * server-shared list of these entries, stored under DataId 2.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;

namespace CyveVik.App.Modules.World.Model.Data
{
    [FirestoreData]
    public class VideoStreamData : SerializedData
    {
        [FirestoreProperty] public string YoutubeId { get; set; } = string.Empty;
        [FirestoreProperty] public string DirectUrl { get; set; } = string.Empty;
        [FirestoreProperty] public string YoutubeIdAlternative { get; set; } = string.Empty;
        [FirestoreProperty] public string DirectUrlAlternative { get; set; } = string.Empty;

        [FirestoreProperty] public int VideoId { get; set; }
        [FirestoreProperty] public int Height { get; set; }
        [FirestoreProperty] public float Volume { get; set; }
        [FirestoreProperty] public float Time { get; set; }
        [FirestoreProperty] public ChromakeyShaderData ChromakeyShaderData { get; set; }

        [FirestoreProperty] public bool IsLoop { get; set; }
        [FirestoreProperty] public double StartServerTime { get; set; }

        /// <summary>
        /// True when either alternative source is non-empty. For example, setting only
        /// DirectUrlAlternative gives true, and leaving both alternatives empty gives false.
        /// </summary>
        public bool HasAlternative => string.IsNullOrEmpty(YoutubeIdAlternative) == false
                                      || string.IsNullOrEmpty(DirectUrlAlternative) == false;

        public bool IsVideoStream()
        {
            // Only DirectUrl is examined. An HLS playlist such as live.m3u8 counts as a stream,
            // while clip.mp4 or a YouTube-only entry does not.
            if (string.IsNullOrEmpty(this.DirectUrl)) { return false; }
            return this.DirectUrl.EndsWith(".m3u8");
        }
        
    }

    [FirestoreData]
    public class VideoStreamsData : ServerSharedData
    {
        public VideoStreamsData() { DataId = 2; }
        [FirestoreProperty]
        public System.Collections.Generic.List<VideoStreamData> VideoStreams { get; set; } = new System.Collections.Generic.List<VideoStreamData>();
    }
}
