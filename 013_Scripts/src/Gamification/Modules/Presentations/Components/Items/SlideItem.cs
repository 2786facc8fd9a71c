/*
 * Shows one presentation slide and the remote pointer. UpdateSlideView picks the URL at the
 * session's slide index and either plays it as video through an AVPro MediaPlayer or loads it as
 * an image, and it puts the session text on the slide. UpdatePointerView tweens the pointer.
 * Several items can show the same game: a static map holds one player per game id, only that
 * player opens or closes media, and a static event hands its frames to every enabled item of that
 * game that is in video mode.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using CyveVik.Core.Modules.Loadings;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Gamification.Modules.Presentations.Model.Data;
using PrinoNo.UILib.Components.Fitting;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using TMPro;
using UnityEngine.Events;

namespace CyveVik.Gamification.Modules.Presentations.Components.Items
{
    public class SlideItem : MonoBehaviour
    {
        private class VideoTextureInfo
        {
            public int GameId { get; set; }
            public Texture Texture { get; set; }
            public bool NeedVerticalFlip { get; set; }
        }

        [SerializeField] private TMP_Text _textOnSlide = default;
        [SerializeField] private RectTransform _transformPresentation = default;
        [SerializeField] private RectTransform _transformPointer = default;
        [SerializeField] private LoadingHelper _loadingHelper = default;
        [SerializeField] private RawImageFitter _rawImageFitter = default;
        [SerializeField] private MediaPlayer _mediaPlayer = default;
        [SerializeField] private float _pointerSmoothTime = .3f;

        /// <summary>
        /// Maps a game id to the MediaPlayer that decodes video for it. The map is shared by all
        /// instances, and an entry is cleared in OnDestroy.
        /// </summary>
        private static readonly Dictionary<int, MediaPlayer> MediaPlayerByGameId = new Dictionary<int, MediaPlayer>();
        /// <summary>
        /// Initialized with an empty lambda so that raising the event needs no null check when no
        /// item is subscribed.
        /// </summary>
        private static event Action<VideoTextureInfo> OnVideoTexture = v => { };
        private bool _toPlayVideo;
        private string _videoUrl;
        private PresentationSessionData _data;
        private int GameId => _data?.GameId ?? int.MinValue;

        public void UpdateSlideView(string[] slides, PresentationSessionData data)
        {
            _data = data;
            _textOnSlide.text = data.TextOnSlide;

            // A null slide list, or an index past the last slide, leaves the current slide as it
            // is; only the text is updated.
            if (slides != null && data.SlideIndex < slides.Length)
            {
                StartVideoOrImageSlide(slides, data);
            }
        }

        public void UpdatePointerView(PresentationVolatileData data)
        {
            _transformPointer.DOKill();
            _transformPointer.gameObject.SetActive(data.ToShowPointer);

            if (data.ToShowPointer)
            {
                var presentationRectInLocal = _transformPresentation.rect;
                // Example: for a rect from (-100,-50) to (100,50), the normalized point (0.75,
                // 0.5) gives the local point (50, 0).
                var pointerPosition = Rect.NormalizedToPoint(presentationRectInLocal, data.PointerNormalizedPosition);
                _transformPointer.DOLocalMove(pointerPosition, _pointerSmoothTime).SetEase(Ease.Linear);
            }
        }

        private void OnEnable()
        {
            _transformPointer.gameObject.SetActive(false);

            if (_mediaPlayer != null)
            {
                _mediaPlayer.Events.AddListener(MediaPlayerHandler);
            }

            OnVideoTexture += VideoTextureHandler;
        }

        private void OnDisable()
        {
            if (_mediaPlayer != null)
            {
                _mediaPlayer.Events.RemoveListener(MediaPlayerHandler);
            }

            OnVideoTexture -= VideoTextureHandler;
        }

        private void OnDestroy()
        {
            // Removes the map entry only if this item's player is the one registered for its game,
            // so another item's registered player stays in place.
            if (_mediaPlayer != null && GameId >= 0 && GetMediaPlayerForGameId() == _mediaPlayer)
            {
                MediaPlayerByGameId.Remove(GameId);
            }
        }

        private void StartVideoOrImageSlide(IReadOnlyList<string> slides, PresentationSessionData data)
        {
            // Trim removes surrounding whitespace, including a '\r' left behind when text with
            // CRLF line endings is split on '\n'.
            var url = slides[data.SlideIndex].Trim();

            // Case-insensitive suffix check: "intro.MP4" is played as video, and any other URL is
            // loaded as an image.
            if (url.ToLower().EndsWith(".mp4".ToLower()))
            {
                StartVideoSlide(url);
            }
            else
            {
                StopVideoSlideIfNeed();
                StartImageSlide(url);
            }
        }

        private void StartVideoSlide(string url)
        {
            // Media is opened only when entering video mode or when the URL changes, so repeated
            // session updates for the same video slide do not restart it.
            if (!_toPlayVideo || _videoUrl != url)
            {
                _toPlayVideo = true;
                _videoUrl = url;
                _loadingHelper.ResetUrlToLoad();

                if (_mediaPlayer != null && GetMediaPlayerForGameId() == _mediaPlayer)
                {
                    _mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, url, true);
                    _mediaPlayer.Play();
                }
            }
        }

        private void StopVideoSlideIfNeed()
        {
            if (_toPlayVideo)
            {
                _toPlayVideo = false;
                // Undoes the vertical flip that VideoTextureHandler may have applied.
                _loadingHelper.transform.localScale = Vector3.one;

                if (_mediaPlayer != null && GetMediaPlayerForGameId() == _mediaPlayer)
                {
                    _mediaPlayer.CloseMedia();
                }
            }
        }

        private void StartImageSlide(string url)
        {
            // When the session has text for the slide, the image URL is replaced by an empty
            // string. The loader is cleaned and given a new URL only when that target differs from
            // its current one.
            url = string.IsNullOrEmpty(_data.TextOnSlide) ? url : string.Empty;

            if (_loadingHelper.UrlToLoad != url)
            {
                LoadingsModule.Clean("t");
                _loadingHelper.HidePhoto();
                _loadingHelper.Set("t", url);
            }
        }

        private void MediaPlayerHandler(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode error)
        {
            var textureProducer = player.TextureProducer;
            var texture = textureProducer.GetTexture();
            var needVerticalFlip = textureProducer.RequiresVerticalFlip();

            if (texture != null)
            {
                OnVideoTexture(new VideoTextureInfo
                {
                    GameId = GameId,
                    Texture = texture,
                    NeedVerticalFlip = needVerticalFlip
                });
            }
        }

        private void VideoTextureHandler(VideoTextureInfo info)
        {
            // Frames are taken only in video mode and only for the matching game, so an item that
            // shows an image slide ignores them.
            if (_toPlayVideo && GameId == info.GameId)
            {
                _rawImageFitter.SetTexture(info.Texture);

                if (info.NeedVerticalFlip)
                {
                    _loadingHelper.transform.localScale = new Vector3(1, -1, 1);
                }
            }
        }

        private MediaPlayer GetMediaPlayerForGameId()
        {
            return CollectionsUtil.GetOrAdd(GameId, MediaPlayerByGameId, () => _mediaPlayer);
        }
    }
}
