/*
 * Selfie camera panel that takes a photo or records a video of at most 20 seconds from the local
 * character's selfie camera. OnEnable caches that character's selfie manager, syncs the three
 * toggles from it and from the last mode, and subscribes to the recording and render-texture
 * events. OnDisable closes the photo result, unsubscribes and turns off the selfie feature. The
 * record button or Enter starts or stops a video, or takes a photo. While a video runs, LateUpdate
 * fills the progress ring and stops the recording at the limit; the toggles are locked, and back
 * stops the recording instead of closing the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Constants;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Components.Common.Features;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.App.Screens.Common;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Modules.VideoRecording;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Recording
{
    public class RecordingSubview : BaseMiddleSubview
    {
        /// <summary>
        /// The mode is not reset in OnEnable, so the last choice survives reopening; it starts as
        /// Photo.
        /// </summary>
        private enum RecordingMode
        {
            Photo = 0,
            Video = 1,
        }
        
        /// <summary>
        /// Measured in seconds against Time.time.
        /// </summary>
        private const float MaxVideoDuration = 20f;
        
        [SerializeField] private AspectRatioFitter _aspectRatioFitter;
        [SerializeField] private RawImage _rawImageCameraRender;
        [SerializeField] private Button _buttonRecord;
        [SerializeField] private Toggle _toggleVideoMode;
        [SerializeField] private Toggle _toggleDeviceOrientation;
        [SerializeField] private Toggle _toggleCameraOrientation;
        [SerializeField] private BaseCircleGraphic _circleProgress;
        [SerializeField] private PhotoResultSubview _photoResultSubview;
        
        private SelfieFeatureHolder.IManager _selfieManager;
        private bool _isVideoRecordingNow;
        private float _recordingStartTime;
        private RecordingMode _recordingMode;
        
        
        //================================ INITIALIZATION ===================================//


        protected override void Awake()
        {
            // _buttonBackground comes from the base class, and HandleBack stops a running video
            // before it closes anything.
            _buttonBackground.onClick.AddListener(HandleBack);
            _toggleVideoMode.onValueChanged.AddListener(ChangeRecordingMode);
            _toggleCameraOrientation.onValueChanged.AddListener(ChangeCameraOrientation);
            _toggleDeviceOrientation.onValueChanged.AddListener(ChangeDeviceOrientation);
            _buttonRecord.onClick.AddListener(HandleRecordButton);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _isVideoRecordingNow = false;
            _circleProgress.AngleFill = 0f;
            // Needs a local character whenever the panel opens. The cached manager lets OnDisable
            // unsubscribe from the same object.
            _selfieManager = CharacterModule.GetMyLocalCharacter().SelfieManager;
            // Setting isOn fires onValueChanged only when the value changes, so these lines may
            // call the change handlers below.
            _toggleVideoMode.isOn = _recordingMode == RecordingMode.Video;
            _toggleCameraOrientation.isOn = _selfieManager.CurrentCameraOrientation == SelfieFeatureHolder.CameraOrientation.Front;
            _toggleDeviceOrientation.isOn = _selfieManager.CurrentDeviceOrientation == SelfieFeatureHolder.DeviceOrientation.Landscape;
            VideoRecordingModule.OnRecorded += VideoRecordedHandler;
            _selfieManager.OnRenderTextureChanged += UpdateCameraRenderView;
            // The event reports only later changes, so the current texture is applied once here.
            UpdateCameraRenderView(_selfieManager.RenderTexture);
            ChangeUiState(true);
        }

        protected override void OnDisable()
        {
            // Closes the photo result first so it does not stay open once this panel goes away.
            _photoResultSubview.gameObject.SetActive(false);
            base.OnDisable();
            VideoRecordingModule.OnRecorded -= VideoRecordedHandler;
            _selfieManager.OnRenderTextureChanged -= UpdateCameraRenderView;
            CharacterModule.DeactivateFeature(FeatureKind.Selfie);
        }

        private void OnDestroy()
        {
            if (_isVideoRecordingNow)
            {
                StopVideoRecording();
            }
        }

        
        //================================ INPUT KEYS ===================================//

        
        protected override void ProcessKeysInput()
        {
            ProcessTogglesInput();
            ProcessEnter();
            ProcessBack();
        }

        private void LateUpdate()
        {
            if (_isVideoRecordingNow)
            {
                // Example: a start at t=100 and now t=110 give 10/20 = 0.5, which fills 180
                // degrees. From t=120 the value clamps to 1 and the recording stops.
                var progress = Mathf.Clamp01((Time.time - _recordingStartTime) / MaxVideoDuration);
                _circleProgress.AngleFill = progress * 360;
                if (progress >= 1f)
                {
                    StopVideoRecording();
                }
            }
        }
        
        private void ProcessTogglesInput()
        {
            // Matches ChangeUiState(false): no mode or orientation change mid-recording. With
            // else-if, only one key is handled per frame.
            if (!_isVideoRecordingNow)
            {
                if (Input.GetKeyDown(KeyCode.V))
                {
                    _toggleVideoMode.isOn = !_toggleVideoMode.isOn;
                }
                else if (Input.GetKeyDown(KeyCode.C))
                {
                    _toggleCameraOrientation.isOn = !_toggleCameraOrientation.isOn;
                }
                else if (Input.GetKeyDown(KeyCode.O))
                {
                    _toggleDeviceOrientation.isOn = !_toggleDeviceOrientation.isOn;
                }
            }
        }
        
        private void ProcessEnter()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                HandleRecordButton();
            }
        }
        
        private void HandleRecordButton()
        {
            // The same button or Enter key both starts and stops a video.
            if (_isVideoRecordingNow)
            {
                StopVideoRecording();
            }
            else
            {
                if (_recordingMode == RecordingMode.Video)
                {
                    StartVideoRecording();
                }
                else
                {
                    RecordPhoto();
                }
            }
        }
        
        private void ProcessBack()
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
            {
                HandleBack();
            }
        }

        private void HandleBack()
        {
            if (_isVideoRecordingNow)
            {
                StopVideoRecording();
            }
            else
            {
                Hide();
            }
        }
        
        
        //================================ RECORDING ===================================//

        
        private void StartVideoRecording()
        {
            _isVideoRecordingNow = true;
            // The start time is stored before recording begins so LateUpdate measures from this
            // frame.
            _recordingStartTime = Time.time;
            VideoRecordingModule.StartRecording(_selfieManager.GetCamera(), CamerasModel.MainCamera);
            ChangeUiState(false);
        }

        private void StopVideoRecording()
        {
            _isVideoRecordingNow = false;
            // Clears the ring so the next recording starts from empty.
            _circleProgress.AngleFill = 0f;
            VideoRecordingModule.StopRecording();
            ChangeUiState(true);
        }

        private void RecordPhoto()
        {
            // The result view opens from the module's callback, which reads RecordedPhoto once the
            // capture is done.
            PhotoRecordingModule.RecordPhoto(_selfieManager.GetCamera(), ShowPhotoResult);
        }


        //================================ HANDLERS ===================================//

        
        private void ChangeRecordingMode(bool isVideoMode)
        {
            _recordingMode = isVideoMode ? RecordingMode.Video : RecordingMode.Photo;
            // Clears any partly filled ring left from a previous video.
            _circleProgress.AngleFill = 0f;
        }

        private void ChangeCameraOrientation(bool isFront)
        {
            _selfieManager.Change(isFront ? SelfieFeatureHolder.CameraOrientation.Front : SelfieFeatureHolder.CameraOrientation.Rear);
        }

        private void ChangeDeviceOrientation(bool isLandscape)
        {
            _selfieManager.Change(isLandscape ? SelfieFeatureHolder.DeviceOrientation.Landscape : SelfieFeatureHolder.DeviceOrientation.Portrait);
        }

        private void UpdateCameraRenderView(Texture renderTexture)
        {
            if (renderTexture != null)
            {
                // Multiplying by 1f forces float division: 1920x1080 gives about 1.78, where
                // integer division would give 1. A null texture is ignored and the previous view
                // stays.
                _aspectRatioFitter.aspectRatio = renderTexture.width * 1f / renderTexture.height;
                _rawImageCameraRender.texture = renderTexture;
            }
        }

        /// <summary>
        /// True restores the toggles for idle use, false locks them during a video.
        /// </summary>
        private void ChangeUiState(bool state)
        {
            _toggleCameraOrientation.interactable = state;
            _toggleDeviceOrientation.interactable = state;
            _toggleVideoMode.interactable = state;
        }

        /// <summary>
        /// Subscribed only while enabled, so the saved message appears only while the panel is
        /// open.
        /// </summary>
        private static void VideoRecordedHandler()
        {
            Message.Show(LocalizationIds.YourVideoSaved, "Cool");
        }
        
        private void ShowPhotoResult()
        {
            _photoResultSubview.Show(PhotoRecordingModule.RecordedPhoto);
        }
    }
}
