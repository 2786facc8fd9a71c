/*
 * HUD controls for in-world video streams: a volume slider, an alternative-mode toggle and a
 * refresh button. The slider and toggle write straight to the world module and the stream model
 * through listeners added in Awake. OnEnable pulls the current values and subscribes to the
 * model's events, which show or hide the toggle and the refresh controls. Keys mirror the
 * controls: = or + and - step the volume, O flips the alternative mode and V refreshes. A refresh
 * disables every listed stream performer, waits three frames, shows the progress indicator, then
 * after 5.5 seconds re-enables each stream by room.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.World;
using CyveVik.App.Modules.World.Components;
using CyveVik.App.Modules.World.Model;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Components;
using PrinoNo.CoreLib.Patterns.Listing;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.VideoSettings
{
    public class VideoSettingsHudSubview : BaseHudSubview
    {
        /// <summary>
        /// Seconds between showing the progress indicator and re-enabling the streams.
        /// </summary>
        private const float RefreshDelay = 5.5f;
        
        /// <summary>
        /// With the default 0.1, ten presses move the volume across the whole range.
        /// </summary>
        [SerializeField] private float _volumeStep = 0.1f;
        [SerializeField] private Slider _sliderVolume;
        [SerializeField] private Button _buttonRefresh;
        [SerializeField] private ProgressHelper _progressHelper;
        [SerializeField] private Toggle _toggleAlternativeMode;
        

        //=============================== INITIALIZATION ===============================//

        protected override void Awake()
        {
            base.Awake();
            _toggleAlternativeMode.onValueChanged.AddListener(VideoStreamsModel.ChangeAlternativeMode);
            _sliderVolume.onValueChanged.AddListener(WorldModule.ChangeVideoStreamsVolume);
            _buttonRefresh.onClick.AddListener(HandleRefresh);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The values come from the models, so the listeners that may fire here only write the
            // same values back.
            _toggleAlternativeMode.isOn = VideoStreamsModel.UseAlternative;
            _sliderVolume.value = WorldModule.VideoStreamsVolume;
            VideoStreamsModel.OnHasAlternativeStreamChanged += UpdateAlternativeToggleState;
            VideoStreamsModel.OnIsAnyStreamChanged += UpdateRefreshButtonState;
            // The events report only later changes, so both states are applied once here.
            UpdateAlternativeToggleState();
            UpdateRefreshButtonState();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            VideoStreamsModel.OnHasAlternativeStreamChanged -= UpdateAlternativeToggleState;
            VideoStreamsModel.OnIsAnyStreamChanged -= UpdateRefreshButtonState;
        }


        //=============================== INPUT KEYS ===============================//

        protected override void ProcessKeysInput()
        {
            ProcessKeysVolumeInput();
            ProcessKeysAlternativeInput();
            ProcessKeysRefreshInput();
        }

        private void ProcessKeysVolumeInput()
        {
            // Keys do nothing while the slider is locked.
            if (!_sliderVolume.interactable)
            {
                return;
            }
            if ((Input.GetKeyDown(KeyCode.Equals)) || (Input.GetKeyDown(KeyCode.Plus)))
            {
                // Example: 0.95 + 0.1 clamps to 1.0, and - at 0.05 clamps to 0.
                _sliderVolume.value = Mathf.Clamp01(_sliderVolume.value + _volumeStep);
            }
            if ((Input.GetKeyDown(KeyCode.Minus)))
            {
                _sliderVolume.value = Mathf.Clamp01(_sliderVolume.value - _volumeStep);
            }
        }

        private void ProcessKeysAlternativeInput()
        {
            // Works only while the toggle is visible, which UpdateAlternativeToggleState ties to
            // an alternative stream existing.
            if (_toggleAlternativeMode.gameObject.activeSelf && Input.GetKeyDown(KeyCode.O))
            {
                _toggleAlternativeMode.isOn = !_toggleAlternativeMode.isOn;
            }
        }

        private void ProcessKeysRefreshInput()
        {
            // Works only while the refresh button is visible, that is while some stream exists.
            if (_buttonRefresh.gameObject.activeSelf && Input.GetKeyDown(KeyCode.V))
            {
                HandleRefresh();
            }
        }
        
        
        //=============================== HANDLERS ===============================//


        private void HandleRefresh()
        {
            ListedMonoBehaviour<VideoStreamPerformer>.ForEach(v =>
            {
                v.Disable();
            });
            // The callbacks run as coroutines on this component, three frames after the streams
            // are disabled.
            CoroutinesUtil.CallAfterFrames(this, () =>
            {
                _progressHelper.gameObject.SetActive(true);
                // The progress indicator is not hidden here; UpdateRefreshButtonState sets it
                // again when the stream state changes.
                CoroutinesUtil.CallAfter(RefreshDelay, this, () =>
                {
                    ListedMonoBehaviour<VideoStreamPerformer>.ForEach(v =>
                    {
                        v.UpdateEnablingStateByRoom();
                    });
                });
            }, 3);
        }
        
        private void UpdateAlternativeToggleState()
        {
            _toggleAlternativeMode.gameObject.SetActive(VideoStreamsModel.HasAlternativeStream);
        }

        private void UpdateRefreshButtonState()
        {
            var state = VideoStreamsModel.IsAnyStream;
            _buttonRefresh.gameObject.SetActive(state);
            // The indicator follows the same state as the button, so it also appears whenever
            // streams exist.
            _progressHelper.gameObject.SetActive(state);
        }
    }
}
