/*
 * One row in the games admin list. It shows a game's name and decides, from the game's state and
 * settings status, which of the wake-up, sleep and settings buttons appear. Clicks only raise
 * events that carry the game id for the owning view to act on.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.EnumAttributes;
using CyveVik.Gamification.Model.Enumerations;
using PrinoNo.EnumLib.Components;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Screens.Subviews.Games.Items
{
    public class GameEntityItem : MonoBehaviour
    {
        /// <summary>
        /// The events start with empty handlers, so they can be invoked with no subscriber.
        /// </summary>
        public event Action<int> OnWantWakeUp = gameId => { };
        public event Action<int> OnWantSleep = gameId => { };
        public event Action<int> OnWantSettings = gameId => { };
        public int GameId { get; private set; }
        
        [SerializeField] private TMP_Text _textName;
        [SerializeField] private Button _buttonWakeUp;
        [SerializeField] private Button _buttonSleep;
        [SerializeField] private Button _buttonSettings;
        [SerializeField] private GameObject _gameObjectNonSleep;
        
        /// <summary>
        /// Must run before UpdateState, which reads GameId.
        /// </summary>
        public void Init(int gameId)
        {
            GameId = gameId;
            _textName.text = EnumModel.GetEnumName<GameEnumAttribute>(gameId);
        }

        public void UpdateState()
        {
            bool isSleeping = GamesStatesModel.GetGameState(GameId) == GameState.Sleeping;
            bool isNonSleeping = !isSleeping;
            bool canHaveSettings = GamesSettingsModel.CanHaveSettings(GameId);
            // A game that cannot have settings counts as having received them, so only games that
            // need settings must wait for them before they can be woken.
            bool hasReceivedSettings = GamesSettingsModel.HasReceivedSettings(GameId) || !canHaveSettings;
            
            // A game in any state but Sleeping shows the indicator and only the sleep button. A
            // sleeping game with settings shows the settings button, plus wake-up once its
            // settings are received. A sleeping game without settings shows only wake-up.
            _gameObjectNonSleep.SetActive(isNonSleeping);
            _buttonSleep.gameObject.SetActive(isNonSleeping);
            _buttonSettings.gameObject.SetActive(isSleeping && canHaveSettings);
            _buttonWakeUp.gameObject.SetActive(isSleeping && hasReceivedSettings);
        }

        private void OnEnable()
        {
            _buttonWakeUp.onClick.AddListener(WakeUpClickHandler);
            _buttonSleep.onClick.AddListener(WakeSleepClickHandler);
            _buttonSettings.onClick.AddListener(SettingsClickHandler);
        }

        private void OnDisable()
        {
            _buttonWakeUp.onClick.RemoveListener(WakeUpClickHandler);
            _buttonSleep.onClick.RemoveListener(WakeSleepClickHandler);
            _buttonSettings.onClick.RemoveListener(SettingsClickHandler);
        }

        private void WakeUpClickHandler()
            => OnWantWakeUp?.Invoke(GameId);
        
        private void WakeSleepClickHandler()
            => OnWantSleep?.Invoke(GameId);
        
        private void SettingsClickHandler()
            => OnWantSettings?.Invoke(GameId);
    }
}
