/*
 * UpdateEnablingStateByRoom makes every decision. It runs on enable and whenever the stream list,
 * the room or the alternative mode changes. It picks the stream's URL, stops playback when there
 * is no URL or my room differs, starts playing only when the URL changes, and reapplies the
 * material each time. A non-null _playingUrl means playing; Disable and Update rely on it. While
 * playing, Update copies the global stream volume to the player.
 */
using UnityEngine;
using CyveVik.App.Modules.World.Model;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.App.Modules.World.Model.EnumAttributes;
using CyveVik.App.Modules.World.Model.VideoPlayer;
using CyveVik.Core.Model.Rooms.EnumAttributes;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.CoreLib.Patterns.Listing;

namespace CyveVik.App.Modules.World.Components
{
    /// <summary>
    /// A screen of the world that plays the video stream of its id through an IVideoPlayer, while my character is in
    /// the screen's room, on the chromakey material with the stream's chromakey values when it uses them, else on the
    /// unlit one
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class VideoStreamPerformer : ListedMonoBehaviour<VideoStreamPerformer>
    {
        [VideoStreamEnum]
        [SerializeField] private int _videoId;
        [RoomEnum]
        [SerializeField] private int _roomId;
        [SerializeField] private Material _materialUnlitShared;
        [SerializeField] private Material _materialChromakeyShared;

        /// <summary>
        /// Created on the first Play and reused afterwards.
        /// </summary>
        private IVideoPlayer _videoPlayer;
        /// <summary>
        /// Null while not playing. Disable and Update use it as the playing flag.
        /// </summary>
        private string _playingUrl;
        /// <summary>
        /// The volume last sent to the player, so SetVolume is called again only when the global
        /// value changes.
        /// </summary>
        private float _playingVolume;

        public void Disable()
        {
            // The guard makes Disable safe to repeat. OnDisable after a room change has already
            // stopped playback does nothing.
            if (_playingUrl != null)
            {
                _videoPlayer.Stop();
                _playingUrl = null;
                VideoStreamsModel.HandleVideoStopOrPause(gameObject);
            }
        }

        public void UpdateEnablingStateByRoom()
        {
            // Find returns null when no stream has this id, and the URL is then null.
            var data = WorldModule.VideoStreams.VideoStreams.Find(s => s.VideoId == _videoId);
            // The alternative URL is used only when that mode is on and the stream has one;
            // otherwise the direct URL is used.
            var url = data == null ? null
                : VideoStreamsModel.UseAlternative && data.HasAlternative ? data.DirectUrlAlternative : data.DirectUrl;

            if (string.IsNullOrEmpty(url) || NavigationSystem.RoomId != _roomId)
            {
                Disable();
                return;
            }

            // An unchanged URL keeps playing without a restart or seek when the list is refreshed.
            if (url != _playingUrl)
            {
                Play(url, data);
            }

            // Runs even when the URL is unchanged, because the chromakey values can change by
            // themselves.
            ShowMaterial(data.ChromakeyShaderData);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            WorldModule.OnVideoStreamsUpdated += UpdateEnablingStateByRoom;
            NavigationSystem.OnRoomChanged += UpdateEnablingStateByRoom;
            VideoStreamsModel.OnAlternativeModeChanged += UpdateEnablingStateByRoom;

            // The events fire only on later changes, so the current state is checked here once.
            UpdateEnablingStateByRoom();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            WorldModule.OnVideoStreamsUpdated -= UpdateEnablingStateByRoom;
            NavigationSystem.OnRoomChanged -= UpdateEnablingStateByRoom;
            VideoStreamsModel.OnAlternativeModeChanged -= UpdateEnablingStateByRoom;

            // Playback stops whenever the object is disabled.
            Disable();
        }

        private void Update()
        {
            if (_playingUrl != null && _playingVolume != WorldModule.VideoStreamsVolume)
            {
                _playingVolume = WorldModule.VideoStreamsVolume;
                _videoPlayer.SetVolume(_playingVolume);
            }
        }

        private void Play(string url, VideoStreamData data)
        {
            // The player is created only once.
            _videoPlayer ??= VideoPlayerFactory.GetVideoPlayer(transform, _materialUnlitShared, _materialChromakeyShared);

            _playingUrl = url;
            _playingVolume = WorldModule.VideoStreamsVolume;

            _videoPlayer.Play(url, data.IsLoop);
            _videoPlayer.SetVolume(_playingVolume);

            // Offsets the start by the time elapsed since StartServerTime. With Time 2000 ms and a
            // start 5 s ago, 2000 + 5 × 1000 gives 7000 ms.
            if (data.StartServerTime > 0)
            {
                _videoPlayer.SetTimeMs(data.Time + ServerService.GetDeltaFromServerTime(data.StartServerTime) * 1000f);
            }
            else if (data.Time > 0)
            {
                _videoPlayer.SetTimeMs(data.Time);
            }

            VideoStreamsModel.HandleVideoStart(gameObject, data);
        }

        private void ShowMaterial(ChromakeyShaderData chromakey)
        {
            // A null value means no chromakey, so the unlit material is used.
            var useChromakey = chromakey != null && chromakey.UseChromakey;

            if (useChromakey)
            {
                // These properties are set on the shared material asset, so every renderer using
                // that material shows the values set last.
                _materialChromakeyShared.SetColor("_ColorHsv",
                    new Color(chromakey.ColorRed, chromakey.ColorGreen, chromakey.ColorBlue, chromakey.ColorAlpha));
                _materialChromakeyShared.SetFloat("_MaxDeviationFromTargetHue", chromakey.MaxDeviationHue);
                _materialChromakeyShared.SetFloat("_MaxDeviationFromTargetSaturation", chromakey.MaxDeviationSaturation);
                _materialChromakeyShared.SetFloat("_MaxDeviationFromTargetValue", chromakey.MaxDeviationValue);
                _materialChromakeyShared.SetFloat("_DistanceFactorOffset", chromakey.DistanceFactorOffset);
                _materialChromakeyShared.SetFloat("_DistanceFactorScale", chromakey.DistanceFactorScale);
                _materialChromakeyShared.SetInt("_DistanceFactorTransition", chromakey.DistanceFactorTransition);
                _materialChromakeyShared.SetFloat("_FrameLeftOffset", chromakey.FrameLeftOffset);
                _materialChromakeyShared.SetFloat("_FrameRightOffset", chromakey.FrameRightOffset);
                _materialChromakeyShared.SetFloat("_FrameBottomOffset", chromakey.FrameBottomOffset);
                _materialChromakeyShared.SetFloat("_FrameTopOffset", chromakey.FrameTopOffset);
            }

            // The Renderer is found because RequireComponent ensures there is a MeshRenderer.
            GetComponent<Renderer>().sharedMaterial = useChromakey ? _materialChromakeyShared : _materialUnlitShared;
        }
    }
}
