/*
 * Main gameplay screen. It starts and stops the gameplay system with its own enable and disable,
 * and sends HUD keys and buttons to photo, map, tutorial, question and drone switching. While
 * enabled it holds a head spin mode entry keyed by its game object and shows a loading overlay
 * whenever addressable assets load. Exiting goes through a confirmation, notifies communication
 * and network services, then quits the application after timed delays.
 */
using CyveVik.App.Modules.World;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Game.Gameplay.Subviews.Question;
using CyveVik.App.Screens.Game.Gameplay.Subviews.Recording;
using CyveVik.App.Screens.Game.Popups.Game;
using CyveVik.App.Systems.Gameplay;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Systems.Communication;
using PrinoNo.AddressablesLib.Model;
using PrinoNo.CoreLib.Utils.UnityBased;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.App.Screens.Game.Gameplay.Subviews.Tutorial;
using System.Collections.Generic;
using CyveVik.Core.Systems.Navigation.Model.Data;
using UnityEngine;
using CyveVik.App.Screens.Game.Popups.Game.Map;

namespace CyveVik.App.Screens.Game.Gameplay
{
    public class GameplayScreen : BaseGameScreen
    {
        /// <summary>
        /// Role id that allows the Tab drone switch; checked through
        /// UsersModel.HasCurrentPlayerRole.
        /// </summary>
        [PlayerRoleEnum]
        [SerializeField] private int _dronePlayerRoleId = 1;
        [SerializeField] private List<GameObject> _gameObjectsHideWhenDrone = new();
        [SerializeField] private RecordingSubview _recordingSubview;
        [SerializeField] private QuestionSubview _questionSubview;
        [SerializeField] private TutorialPopupSubview _tutorialSubview;

        [SerializeField] private UnityEngine.UI.Button _buttonEsc;
        [SerializeField] private UnityEngine.UI.Button _buttonQuestion;
        [SerializeField] private UnityEngine.UI.Button _buttonLocation;
        [SerializeField] private UnityEngine.UI.Button _buttonPhoto;
        [SerializeField] private UnityEngine.UI.Button _buttonTutorial;

        /// <summary>
        /// Exit timing in seconds: the app quits about DelayBeforeAppFinish +
        /// DelayAfterFinishBeforeQuit = 5 seconds after the exit is confirmed.
        /// </summary>
        private const float DelayBeforeAppFinish = 4;
        private const float DelayBeforeMicrophoneRequest = 3;
        private const float DelayAfterFinishBeforeQuit = 1;

        protected void OnEnable()
        {
            AssetReferencesModel.OnLoadingStateChanged += LoadingStateChangedHandler;

            // Pushed with this game object as key and popped by the same key in OnDisable.
            InputControlModel.PushToSpinModeList(gameObject, Model.InputControl.Enumerations.SpinMode.Head);
            GameplaySystem.StartGameplay();
        }

        private void Awake()
        {
            InitButtons();
            // Microphone access is requested 3 seconds after Awake, once per screen instance.
            RequestMicrophoneAfterDelay();
        }

        private void Update()
        {
            // Screen shortcuts are read only in HUD input mode.
            if (InputControlModel.IsHudUiMode)
            {
                ProcessKeysInput();
            }
        }

        private void OnDisable()
        {
            AssetReferencesModel.OnLoadingStateChanged -= LoadingStateChangedHandler;

            InputControlModel.PopFromSpinModeList(gameObject);
            WorldModule.HideAllVideoStreams();
            GameplaySystem.StopGameplay();
        }

        private void InitButtons()
        {
            _buttonEsc.onClick.AddListener(HandleEscapeClick);
            _buttonQuestion.onClick.AddListener(HandleQuestionClick);
            _buttonLocation.onClick.AddListener(HandleLocationClick);
            _buttonPhoto.onClick.AddListener(HandlePhotoClick);
            _buttonTutorial.onClick.AddListener(HandleTutorialClick);
        }

        private void RequestMicrophoneAfterDelay()
        {
            CoroutinesUtil.CallAfter(DelayBeforeMicrophoneRequest, this, () => MicrophoneUtil.TryRequest());
        }

        private void ProcessKeysInput()
        {
            // The else-if chain handles at most one key per frame, in this order.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                HandleSwitchDroneMode();
            }
            else if (Input.GetKeyDown(KeyCode.P))
            {
                HandlePhotoClick();
            }
            else if (Input.GetKeyDown(KeyCode.L))
            {
                HandleLocationClick();
            }
            else if (Input.GetKeyDown(KeyCode.T))
            {
                HandleTutorialClick();
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandleEscapeClick();
            }
            else if (_buttonQuestion.gameObject.activeSelf && Input.GetKeyDown(KeyCode.Q))
            {
                HandleQuestionClick();
            }
        }

        private void HandleEscapeClick()
        {
            // Escape opens the exit prompt only when IsNotInVoiceChat holds; the voice HUD reacts
            // to Escape while IsInVoiceChat is true.
            if (VoiceService.IsNotInVoiceChat)
            {
                TryExit();
            }
        }

        private void HandleSwitchDroneMode()
        {
            // Players without the drone role get no response to Tab.
            if (!UsersModel.HasCurrentPlayerRole(_dronePlayerRoleId))
            {
                return;
            }

            // Any mode other than Avatar counts as drone here, so Tab brings back the hidden
            // objects and resets the eye mode.
            if (EyeModel.CurrentMode == Model.Eye.Enumerations.EyeMode.Avatar)
            {
                GameObjectUtil.SetState(_gameObjectsHideWhenDrone, false);
                EyeModel.ChangeToDrone();
            }
            else
            {
                GameObjectUtil.SetState(_gameObjectsHideWhenDrone, true);
                EyeModel.ResetMode();
            }
        }

        private void HandleQuestionClick()
        {
            _questionSubview.gameObject.SetActive(true);
        }

        private void HandlePhotoClick()
        {
            CharacterModule.ActivateFeature(FeatureKind.Selfie);
            _recordingSubview.gameObject.SetActive(true);
        }

        private void HandleTutorialClick()
        {
            _tutorialSubview.gameObject.SetActive(true);
        }

        private void TryExit()
        {
            Confirm.Show("SureExit", () =>
            {
                Loading.Show("Quiting", false, 5f);
                CommunicationSystem.SendExitGame();
                // Both outcomes of leaving the room are ignored; the timed steps below run either
                // way.
                NetworkService.LeaveRoom(() => { }, () => { });
                ContinueExitAfterDelay();
            });
        }

        private void ContinueExitAfterDelay()
        {
            CoroutinesUtil.CallAfter(DelayBeforeAppFinish, this, () =>
            {
                Loading.Hide();
                CommunicationSystem.DisconnectAll();
                // Quit is scheduled one second after disconnecting.
                CoroutinesUtil.CallAfter(DelayAfterFinishBeforeQuit, this, Application.Quit);
            });
        }

        private static void LoadingStateChangedHandler()
        {
            if (AssetReferencesModel.IsLoading)
            {
                // The overlay is bounded by the model's maximum loading duration.
                Loading.Show("Loading", false, AssetReferencesModel.MaxLoadingDuration);
            }
            else
            {
                Loading.Hide();
            }
        }

        private static void HandleLocationClick()
        {
            // Choosing a location on the map teleports the player through
            // CharacterModule.TeleportMe, and the popup then hides itself.
            GamePopups.Map.Show(CharacterModule.TeleportMe);
        }
    }
}
