/*
 * An admin form for one video stream slot, identified by _videoId. Init fills the form from the
 * matching entry in WorldModule's stream list when one exists. It also subscribes so that every
 * stream update refills the form, and OnDestroy unsubscribes. GetVideoStream reads the form back
 * into a new VideoStreamData, or returns null when the slot is not selected. The test button
 * switches WorldModule between test data built from this form and the world data. The apply button
 * is shown only during a test and resends the form. The get-url buttons turn a YouTube id into a
 * direct url.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.World;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.Core.Services.Server;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.YoutubeLib.Utils;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    public class VideoStreamItem : MonoBehaviour
    {
        private const string ButtonTestStartTest = "START TEST";
        private const string ButtonTestStopTest = "STOP TEST";

        /// <summary>
        /// Sample ids, one of which is picked at random in Init to prefill the id field.
        /// </summary>
        private static readonly string[] ExampleIds = { "0XeI4rg_27Q", "rNxahasrOj8", "6arO8p6gmBI", "DpHKpOgQGa4", "6qgN5spcejM" };

        [SerializeField] private InputField _inputFieldYoutubeId;
        [SerializeField] private InputField _inputFieldYoutubeIdTranslated;
        [SerializeField] private InputField _inputFieldRequestedHeight;
        [SerializeField] private InputField _inputFieldUrl;
        [SerializeField] private InputField _inputFieldUrlTranslated;
        [SerializeField] private InputField _inputFieldTime;
        [SerializeField] private InputField _inputFieldVolumeMultiplier;
        [SerializeField] private Text _textVideoStreamName;
        [SerializeField] private Text _textState;
        [SerializeField] private Button _buttonGetUrl;
        [SerializeField] private Button _buttonGetUrlTranslated;
        [SerializeField] private Toggle _toggleSelected;
        [SerializeField] private Button _buttonStartStopTest;
        [SerializeField] private Button _buttonApplyTestData;
        [SerializeField] private Toggle _toggleLooping;
        [SerializeField] private Toggle                  _toggleServerTimeSync;
        [SerializeField] private ChromakeySettingsItem _chromakeySettingsItem;

        private string YoutubeId => _inputFieldYoutubeId.text;

        private string YoutubeIdTranslated => _inputFieldYoutubeIdTranslated.text;

        /// <summary>
        /// The text is parsed on every read, so empty or non-numeric text throws here and aborts
        /// GetVideoStream and the get-url handlers.
        /// </summary>
        private int RequestedHeight => int.Parse(_inputFieldRequestedHeight.text);

        private int _videoId;

        public void Init(int videoId, string enumName)
        {
            _videoId = videoId;

            _textVideoStreamName.text = enumName;

            // If the world already holds data for this slot, the next call overwrites this
            // prefill.
            _inputFieldYoutubeId.text = RandomUtil.GetRandomFrom(ExampleIds);
            
            gameObject.SetActive(true);

            SetVideoStreamDataFromWorldModel();
            // While subscribed, any world stream update rewrites the fields and replaces edits
            // that were not sent.
            WorldModule.OnVideoStreamsUpdated += SetVideoStreamDataFromWorldModel;
        }

        private void SetVideoStreamDataFromWorldModel()
        {
            // When nothing matches, the fields and the selected toggle keep their current state,
            // and only the two buttons are refreshed.
            VideoStreamData videoStreamData = WorldModule.VideoStreams.VideoStreams.Find(s => s.VideoId == _videoId);
            if (videoStreamData != null)
            {
                SetVideoStream(videoStreamData);
            }

            UpdateStartStopTestButtonAppearance();
            UpdateApplyTestDataButtonAppearance();
        }

        public VideoStreamData GetVideoStream(bool getIfIsntSelected = false)
        {
            // Volume and time use the invariant culture, so the decimal separator is a dot, the
            // same way SetVideoStream writes them. With sync on, StartServerTime is the server
            // time at the moment of reading; otherwise it is 0.
            if (getIfIsntSelected || _toggleSelected.isOn)
            {
                return new VideoStreamData {
                    VideoId               = _videoId,
                    YoutubeId             = YoutubeId,
                    YoutubeIdAlternative  = YoutubeIdTranslated,
                    DirectUrl             = _inputFieldUrl.text,
                    DirectUrlAlternative  = _inputFieldUrlTranslated.text,
                    Height                = RequestedHeight,
                    Volume                = float.Parse(_inputFieldVolumeMultiplier.text, CultureInfo.InvariantCulture),
                    Time                  = float.Parse(_inputFieldTime.text, CultureInfo.InvariantCulture),
                    IsLoop                = _toggleLooping.isOn,
                    ChromakeyShaderData   = _chromakeySettingsItem.GetData(),
                    StartServerTime       = _toggleServerTimeSync.isOn ? ServerService.GetServerTime() : 0d,
                };
            }

            return null;
        }

        private void SetVideoStream(VideoStreamData data)
        {
            _toggleSelected.isOn = true;
            
            _inputFieldYoutubeId.text               = data.YoutubeId;
            _inputFieldYoutubeIdTranslated.text     = data.YoutubeIdAlternative;
            _inputFieldUrl.text                     = data.DirectUrl;
            _inputFieldUrlTranslated.text           = data.DirectUrlAlternative;
            _inputFieldRequestedHeight.text         = data.Height.ToString();
            _inputFieldVolumeMultiplier.text        = data.Volume.ToString(CultureInfo.InvariantCulture);
            _inputFieldTime.text                    = data.Time.ToString(CultureInfo.InvariantCulture);
            _toggleLooping.isOn                     = data.IsLoop;
            // Any start time above 0 counts as sync on.
            _toggleServerTimeSync.isOn              = data.StartServerTime > 0;

            _chromakeySettingsItem.SetData(data.ChromakeyShaderData);
        }

        private void Awake()
        {
            _textState.text = string.Empty;
            // The lambdas read the id fields at click time, and each passes the url field that
            // should receive its result.
            _buttonGetUrl.onClick.AddListener(() => GetUrlClickHandler(YoutubeId, _inputFieldUrl));
            _buttonGetUrlTranslated.onClick.AddListener(() => GetUrlClickHandler(YoutubeIdTranslated, _inputFieldUrlTranslated));
            _buttonStartStopTest.onClick.AddListener(OnStartStopTestButtonClicked);
            _buttonApplyTestData.onClick.AddListener(OnButtonApplyTestDataClicked);

            UpdateStartStopTestButtonAppearance();
            UpdateApplyTestDataButtonAppearance();
            
            // Only the main url field controls toggle interactivity, and nothing runs until its
            // text first changes.
            _inputFieldUrl.onValueChanged.AddListener(UpdateSettingsDependsOnUrl);
        }

        private void OnDestroy()
        {
            WorldModule.OnVideoStreamsUpdated -= SetVideoStreamDataFromWorldModel;
        }

        private void GetUrlClickHandler(string youtubeId, InputField inputFieldUrl)
        {
            _textState.text = "Getting url...";

            // The main and translated buttons share this handler, so the url goes into whichever
            // field was passed. The status text reports progress, success or failure.
            YoutubeUtil.GetVideoOrLiveStreamUrl(this, youtubeId, RequestedHeight, url =>
            {
                inputFieldUrl.text = url;
                _textState.text = "Url successfully received!";
            }, () =>
            {
                _textState.text = "Failing getting url...";
            });
        }

        private void UpdateStartStopTestButtonAppearance()
        {
            // The button reads a red "STOP TEST" while this slot uses test data and a white "START
            // TEST" otherwise.
            bool isUsesTestVideoStreamData = WorldModule.IsUsingTestVideoStreamsData(_videoId); 
            _buttonStartStopTest.GetComponentInChildren<Text>().text = isUsesTestVideoStreamData
                ? ButtonTestStopTest
                : ButtonTestStartTest;
            _buttonStartStopTest.GetComponentInChildren<Image>().color = isUsesTestVideoStreamData
                ? Color.red
                : Color.white;
        }

        public void OnStartStopTestButtonClicked()
        {
            // Stopping reloads the form from world data. Starting sends the form even when the
            // slot's toggle is off.
            if (WorldModule.IsUsingTestVideoStreamsData(_videoId))
            {
                WorldModule.StopUsingTestVideoStreamsData(_videoId);
                SetVideoStreamDataFromWorldModel();
            }
            else
            {
                WorldModule.UseVideoStreamTestData(GetVideoStream(true));
            }

            UpdateStartStopTestButtonAppearance();
            UpdateApplyTestDataButtonAppearance();
        }

        public void UpdateApplyTestDataButtonAppearance()
        {
            // The apply button is visible only while this slot is in test mode.
            _buttonApplyTestData.gameObject.SetActive(WorldModule.IsUsingTestVideoStreamsData(_videoId));
        }

        public void OnButtonApplyTestDataClicked()
        {
            WorldModule.UseVideoStreamTestData(GetVideoStream(true));
        }
        
        private void UpdateSettingsDependsOnUrl(string url)
        {
            // A url ending in .m3u8 makes the loop and server-sync toggles non-interactable, and
            // any other url enables them.
            bool isLiveOnlySetting = !url.EndsWith(".m3u8");
            _toggleLooping.interactable = isLiveOnlySetting;
            _toggleServerTimeSync.interactable =  isLiveOnlySetting;
        }
    }
}
