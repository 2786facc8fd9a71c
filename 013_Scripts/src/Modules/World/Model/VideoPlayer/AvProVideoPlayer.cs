/*
 * Drives an AVPro MediaPlayer and feeds its video texture into two shared materials. The
 * MediaPlayer GameObject is created lazily under the holder the first time AvProPlayer is read,
 * which already happens in the constructor when the event listener is attached. Play opens and
 * starts a URL. When the first frame is ready, the handler updates the materials, applies the
 * stored loop flag and raises OnVideoStarted. Stop mutes and stops at once, then closes the media
 * after a delay unless Play has run again in between, which a generation counter tracks.
 */
using RenderHeads.Media.AVProVideo;
using System;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.DebugLib;
using PrinoNo.DebugLib.Model.Enumerations;

namespace CyveVik.App.Modules.World.Model.VideoPlayer
{
    public class AvProVideoPlayer : IVideoPlayer
    {
        private readonly Transform _holder;
        private MediaPlayer _avProPlayerInstance;
        private readonly string _loggerName;

        private readonly Material _materialUnlitShared;
        private readonly Material _materialChromakeyShared;

        private bool isLoop;
        /// <summary>
        /// Incremented by every Play; Stop captures it so that a delayed close is skipped if newer
        /// playback has started.
        /// </summary>
        private int _playGeneration;

        public event Action OnVideoStarted;
        public AvProVideoPlayer(Transform holder, Material materialUnlitShared, Material materialChromakeyShared)
        {
            _holder = holder;
            _loggerName = GetType().Name + " :: ";
            _materialUnlitShared = materialUnlitShared;
            _materialChromakeyShared = materialChromakeyShared;
            // Reading AvProPlayer here creates the player object under the holder during
            // construction.
            AvProPlayer.Events.AddListener(AvProEventHandler);
            AvProPlayer.PlatformOptionsIOS.audioMode = MediaPlayer.OptionsApple.AudioMode.Unity;
            AvProPlayer.PlatformOptionsIOS.textureFormat = MediaPlayer.OptionsApple.TextureFormat.BGRA;
            AvProPlayer.PlatformOptionsWindows.videoApi = RenderHeads.Media.AVProVideo.Windows.VideoApi.WinRT;
        }

        private void AvProEventHandler(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    Debug.Log("videoservice MediaPlayerEvent.EventType.FirstFrameReady");
                    // The loop flag is applied only once the media opened by Play has its first
                    // frame ready.
                    UpdateTexture();
                    AvProPlayer.Control.SetLooping(isLoop);
                    OnVideoStarted?.Invoke();
                    break;
                case MediaPlayerEvent.EventType.Error:
                    Debugger.Log($"{_loggerName}AvPro internal error. Code: {errorCode}", DebugLevel.Error);
                    break;
                case MediaPlayerEvent.EventType.ResolutionChanged:
                    // A new resolution can come with a new texture, so the materials are rebound.
                    UpdateTexture();
                    break;
            }
        }

        /// <summary>
        /// AVPro reports duration in seconds, so multiplying gives milliseconds; for example, 12.5
        /// s becomes 12500.
        /// </summary>
        public float CurrentVideoDuration => (float)AvProPlayer.Info.GetDuration() * 1000f;

        public void Pause()
        {
            AvProPlayer.Pause();
        }

        public void Play(string url, bool loop)
        {
            isLoop = loop;
            _playGeneration++;
            AvProPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, url, true);
            AvProPlayer.Play();
            // Unmutes because Stop leaves the player muted.
            AvProPlayer.AudioMuted = false;
        }

        public void SetTimeMs(float time)
        {
            // Converts milliseconds to the seconds that SeekFast takes; for example, 90000 becomes
            // 90.
            AvProPlayer.Control.SeekFast(time / 1000);
        }

        public void SetVolume(float volume)
        {
            AvProPlayer.Control.SetVolume(volume);
        }

        public void Stop()
        {
            AvProPlayer.AudioMuted = true;
            AvProPlayer.Stop();
            var generation = _playGeneration;
            // The close runs later on a coroutine hosted by the player. If Play increments the
            // generation in the meantime, the newly opened media is left open.
            CoroutinesUtil.CallAfter(1, AvProPlayer, () =>
            {
                if (generation == _playGeneration)
                    AvProPlayer.CloseMedia();
            });
        }

        public void ApplyToMaterial(Material material)
        {
        }

        MediaPlayer AvProPlayer
        {
            get
            {
                if (_avProPlayerInstance == null)
                {
                    var gameObject = new GameObject("AVPro player");
                    gameObject.transform.SetParent(_holder);
                    _avProPlayerInstance = gameObject.AddComponent<MediaPlayer>();
                    // Auto open and auto start are off, so media loads only through Play.
                    _avProPlayerInstance.AutoOpen = false;
                    _avProPlayerInstance.AutoStart = false;
                }
                return _avProPlayerInstance;
            }
        }

        void UpdateTexture()
        {
            ITextureProducer producer = AvProPlayer.TextureProducer;
            Texture videoTexture = producer?.GetTexture();
            bool requireFlip = producer != null && producer.RequiresVerticalFlip();

            // When the producer reports a vertical flip, offset (0,1) with scale (1,-1) maps v to
            // 1−v, so 0.25 becomes 0.75; otherwise the UVs stay unchanged. A null producer yields
            // a null texture and no flip.
            Vector2 offset = requireFlip ? Vector2.up : Vector2.zero;
            Vector2 scale = new Vector2(1, requireFlip ? -1 : 1);

            // Both materials are shared, so every renderer using them shows this video.
            _materialUnlitShared.mainTexture = videoTexture;
            _materialChromakeyShared.mainTexture = videoTexture;
            _materialUnlitShared.mainTextureOffset = offset;
            _materialUnlitShared.mainTextureScale = scale;
            _materialChromakeyShared.mainTextureOffset = offset;
            _materialChromakeyShared.mainTextureScale = scale;
        }
    }
}
