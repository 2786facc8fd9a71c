/*
 * Static registry of which performer objects currently play which video stream, exposing three
 * flags with change events. Starting a video replaces any existing entry for that performer, and
 * stopping or pausing removes it. Both paths then recompute whether any stream is playing and
 * whether any playing stream has an alternative source. Those two events fire only when their
 * value actually flips, while the alternative-mode event fires on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Modules.World.Model.Data;

namespace CyveVik.App.Modules.World.Model
{
    public static class VideoStreamsModel
    {
        /// <summary>
        /// Each event is initialized with an empty handler, so it can be invoked without a null
        /// check.
        /// </summary>
        public static event Action OnAlternativeModeChanged = () => { };
        public static bool UseAlternative { get; private set; }

        public static event Action OnIsAnyStreamChanged = () => { };
        public static bool IsAnyStream { get; private set; }

        public static event Action OnHasAlternativeStreamChanged = () => { };
        public static bool HasAlternativeStream { get; private set; }

        private static readonly List<PerformerAndVideoStream> PerformerAndVideoStreams = new List<PerformerAndVideoStream>();

        private class PerformerAndVideoStream
        {
            public GameObject Performer { get; }
            public VideoStreamData VideoStream { get; }

            public PerformerAndVideoStream(GameObject performer, VideoStreamData videoStream)
            {
                this.Performer = performer;
                this.VideoStream = videoStream;
            }
        }

        public static void ChangeAlternativeMode(bool useAlternative)
        {
            VideoStreamsModel.UseAlternative = useAlternative;
            VideoStreamsModel.OnAlternativeModeChanged();
        }

        public static void HandleVideoStart(GameObject performer, VideoStreamData videoStreamData)
        {
            // Clearing first keeps at most one entry per performer.
            ClearPerformerAndVideoStreams(performer);
            AddPerformerAndVideoStream(performer, videoStreamData);

            // IsAnyStream is updated first, so handlers of the alternative event already see its
            // new value. For example, if A starts a stream with an alternative, both flags become
            // true and both events fire. If A then restarts without an alternative, only
            // HasAlternativeStream drops. When A stops, IsAnyStream drops.
            UpdateIsAnyStream();
            UpdateHasAlternativeStream();
        }

        public static void HandleVideoStopOrPause(GameObject performer)
        {
            ClearPerformerAndVideoStreams(performer);

            UpdateIsAnyStream();
            UpdateHasAlternativeStream();
        }


        private static void ClearPerformerAndVideoStreams(UnityEngine.Object performer)
        {
            VideoStreamsModel.PerformerAndVideoStreams.RemoveAll(p => p.Performer == performer);
        }

        private static void AddPerformerAndVideoStream(GameObject performer, VideoStreamData videoStreamData)
        {
            var performerAndVideoStream = new PerformerAndVideoStream(performer, videoStreamData);
            VideoStreamsModel.PerformerAndVideoStreams.Add(performerAndVideoStream);
        }

        private static void UpdateHasAlternativeStream()
        {
            bool hasAlternativeStream = VideoStreamsModel.PerformerAndVideoStreams.Exists(p => p.VideoStream != null && p.VideoStream.HasAlternative);
            if (VideoStreamsModel.HasAlternativeStream != hasAlternativeStream)
            {
                VideoStreamsModel.HasAlternativeStream = hasAlternativeStream;
                OnHasAlternativeStreamChanged();
            }
        }

        private static void UpdateIsAnyStream()
        {
            // Entries with null stream data are stored but do not count as a stream.
            bool isAnyStream = VideoStreamsModel.PerformerAndVideoStreams.Exists(p => p.VideoStream != null);
            if (VideoStreamsModel.IsAnyStream != isAnyStream)
            {
                VideoStreamsModel.IsAnyStream = isAnyStream;
                OnIsAnyStreamChanged();
            }
        }
    }
}
