/*
 * Renders one presentation slide: an overlay text, then an image or an .mp4 video chosen by the
 * slide URL's extension, plus a presenter pointer that moves smoothly. The slide index and text
 * come from the first elements of the server data's int and string arrays. Several SlideItems can
 * show the same activity, so a static map picks one MediaPlayer per activity id to open and play
 * video. Texture events from any item's player are broadcast through a static event, and each
 * enabled item in video mode for the same activity copies the texture into its own image.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Attributes;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Core.Modules.Loadings;
using CyveVik.Core.Modules.Loadings.Components;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.UILib.Components.Fitting;

namespace CyveVik.Activities.Modules.Presentations.Components.Items
{
    public class SlideItem : MonoBehaviour
    {
        [TabInspector("Options")] [SerializeField] private float _pointerSmoothTime = 0.3f;
        [TabInspector("Gui")] [SerializeField] private TMP_Text _textOnSlide;
        [SerializeField] private RectTransform _transformPresentation;
        [SerializeField] private RectTransform _transformPointer;
        [SerializeField] private LoadingHelper _loadingHelper;
        [SerializeField] private RawImageFitter _rawImageFitter;
        [SerializeField] private MediaPlayer _mediaPlayer;

        /// <summary>
        /// Static, so a frame produced by one item's player reaches every enabled item. It starts
        /// with an empty handler so Invoke never hits null.
        /// </summary>
        private static event System.Action<VideoTextureInfo> OnVideoTexture = v => { };
        /// <summary>
        /// Holds the player that owns playback for each activity id; an item whose player is not
        /// the one stored here never opens or closes media.
        /// </summary>
        private static readonly Dictionary<int, MediaPlayer> MediaPlayerByActivityId = new Dictionary<int, MediaPlayer>();

        /// <summary>
        /// _toPlayVideo and _videoUrl remember the current video, so repeated updates for the same
        /// URL do not reopen it.
        /// </summary>
        private bool _toPlayVideo;
        private string _videoUrl;
        private Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData _data;
        /// <summary>
        /// int.MinValue stands for "no data yet", and OnDestroy's check for a non-negative id skips
        /// the map for such items.
        /// </summary>
        private int ActivityId => _data?.ActivityId ?? int.MinValue;
        private string TextOnSlide => _data?.Data.StringArray.FirstOrDefault();
        /// <summary>
        /// Gives 0 both when there is no data and when the int array is empty.
        /// </summary>
        private int SlideIndex => _data?.Data.IntArray.FirstOrDefault() ?? 0;

        public void UpdateSlideView(string[] slides, Libs.SerializationLib.Data.Stored.Activity.UniversalServerActivityData data)
        {
            _data = data;

            _textOnSlide.text = TextOnSlide;

            // When slides are missing or the index is past the end, the previous image or video
            // stays. For example, with 5 slides, index 5 is skipped.
            if (slides != null && SlideIndex < slides.Length)
            {
                StartVideoOrImageSlide(slides);
            }
        }

        public void UpdatePointerView(PresentationVolatileData data)
        {
            // Any running tween is killed first, so the old move does not fight the new target.
            _transformPointer.DOKill();
            _transformPointer.gameObject.SetActive(data.ToShowPointer);

            if (data.ToShowPointer)
            {
                // Maps the 0..1 position into the presentation rect's local space. For example,
                // (0.5, 0.5) in a rect from (-400,-300) to (400,300) gives (0,0).
                var position = Rect.NormalizedToPoint(_transformPresentation.rect, data.PointerNormalizedPosition);
                _transformPointer.DOLocalMove(position, _pointerSmoothTime).SetEase(Ease.Linear);
            }
        }

        private void OnEnable()
        {
            // The pointer stays hidden until a volatile message arrives with ToShowPointer set.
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
            // Only the item whose player is the registered one removes the map entry, so a player
            // another item registered for the same activity stays in place.
            if (_mediaPlayer != null && ActivityId >=0  && GetMediaPlayerForActivityId() == _mediaPlayer)
            {
                MediaPlayerByActivityId.Remove(ActivityId);
            }
        }

        private void StartVideoOrImageSlide(IReadOnlyList<string> slides)
        {
            var url = slides[SlideIndex].Trim();

            // The check ignores case, so "Slide.MP4" counts as video; any other URL is loaded as
            // an image.
            if (url.ToLower().EndsWith(".mp4".ToLower()))
            {
                StartVideoSlide(url);
            }
            else
            {
                // Leaving video mode restores the scale that a vertical flip may have changed, and
                // closes the media if this item owns the player.
                StopVideoSlideIfNeed();
                StartImageSlide(url);
            }
        }

        private void StartVideoSlide(string url)
        {
            // Media is reopened only when entering video mode or when the URL changes; updates to
            // the same slide, such as new text, keep the video playing.
            if (!_toPlayVideo || _videoUrl != url)
            {
                _toPlayVideo = true;
                _videoUrl = url;
                _loadingHelper.ResetUrlToLoad();

                // Only the owning item opens and plays; the other items showing this activity
                // receive frames through OnVideoTexture.
                if (_mediaPlayer != null && GetMediaPlayerForActivityId() == _mediaPlayer)
                {
                    _mediaPlayer.OpenMedia(MediaPathType.AbsolutePathOrURL, url);
                    _mediaPlayer.Play();
                }
            }
        }

        private void StopVideoSlideIfNeed()
        {
            if (_toPlayVideo)
            {
                _toPlayVideo = false;
                _loadingHelper.transform.localScale = Vector3.one;

                if (_mediaPlayer != null && GetMediaPlayerForActivityId() == _mediaPlayer)
                {
                    _mediaPlayer.CloseMedia();
                }
            }
        }

        private void StartImageSlide(string url)
        {
            // When the slide has overlay text, an empty URL is set instead of the image URL.
            url = string.IsNullOrEmpty(TextOnSlide)
                    ? url
                    : string.Empty;

            // Nothing is reloaded when the helper already holds this URL, so repeated server
            // updates for the same slide do not restart the load.
            if (_loadingHelper.UrlToLoad != url)
            {
                // The loadings under the key "t" are cleaned before the new URL is set under that
                // same key.
                LoadingsModule.Clean("t");
                _loadingHelper.HidePhoto();
                _loadingHelper.Set("t", url);
            }
        }

        private void MediaPlayerHandler(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode error)
        {
            // Runs on every player event; a frame is broadcast only when the player has a texture.
            var textureProducer = player.TextureProducer;
            var texture = textureProducer.GetTexture();
            var needVerticalFlip = textureProducer.RequiresVerticalFlip();

            if (texture != null)
            {
                // The frame is tagged with this item's activity id, so items showing other
                // activities ignore it.
                OnVideoTexture.Invoke(new VideoTextureInfo
                {
                    ActivityId = ActivityId,
                    Texture = texture,
                    NeedVerticalFlip = needVerticalFlip
                });
            }
        }

        private void VideoTextureHandler(VideoTextureInfo info)
        {
            // Frames are dropped when this item has switched to an image slide or shows a
            // different activity.
            if (_toPlayVideo && ActivityId == info.ActivityId)
            {
                _rawImageFitter.SetTexture(info.Texture);

                if (info.NeedVerticalFlip)
                {
                    // A negative y scale flips the image; StopVideoSlideIfNeed sets the scale back
                    // to one.
                    _loadingHelper.transform.localScale = new Vector3(1, -1, 1);
                }
            }
        }

        /// <summary>
        /// Calls GetOrAdd on the activity-id map with this item's player as the value to supply.
        /// Callers compare the result with _mediaPlayer to decide whether this item owns playback.
        /// </summary>
        private MediaPlayer GetMediaPlayerForActivityId()
        {
            return ActivityId.GetOrAdd(MediaPlayerByActivityId, () => _mediaPlayer);
        }
        
        private class VideoTextureInfo 
        {
            public int ActivityId { get; set; }
            public Texture Texture { get; set; }
            public bool NeedVerticalFlip { get; set; }
        }
    }
}
