/*
 * An admin panel for one game kind. It builds a row for each game id of that kind and keeps each
 * row's buttons in step with game state changes. It holds at most one settings form open at a
 * time. Wake and sleep requests edit the shared GamesData list of non-sleeping games and send it
 * to the server. Both these sends and the settings form drive the base subview's sending and sent
 * states.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Screens.Game.Admin.Subviews;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Screens.Subviews.Games.Items;
using PrinoNo.CoreLib.Extensions;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Screens.Subviews.Games
{
    public class GamesAdminSubview : BaseAdminSubview
    {
        [SerializeField] private GameKind _gameKind;
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private Transform _transformSettingsContainer;
        [SerializeField] private GameEntityItem _itemPrefab;

        /// <summary>
        /// The rows currently shown; each stays subscribed to this subview's handlers until
        /// RemoveItem undoes that.
        /// </summary>
        private readonly List<GameEntityItem> _items = new List<GameEntityItem>();
        /// <summary>
        /// The one open settings form, or null; the Unity object check in RemoveSettingsItemIfNeed
        /// also treats a destroyed form as none.
        /// </summary>
        private BaseGameSettingsItem _currentSettingsItem;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Rows are rebuilt on every enable, so the list follows the current set of games of
            // this kind.
            RecreateItems();
            GamesStatesModel.OnGameStateChanged += GameStateHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GamesStatesModel.OnGameStateChanged -= GameStateHandler;
            RemoveSettingsItemIfNeed();
        }

        private void RecreateItems()
        {
            RemoveItems();
            CreateItems();
        }

        private void RemoveItems()
        {
            _items.ForEach(RemoveItem);
            _items.Clear();
        }

        private void CreateItems()
        {
            foreach (int gameId in GameEntitiesModel.GetGamesIds(_gameKind))
                CreateItem(gameId);
        }

        private void CreateItem(int gameId)
        {
            GameEntityItem item = Instantiate(_itemPrefab, _transformItemsContainer);
            item.Init(gameId);
            item.OnWantWakeUp += WantWakeUpHandler;
            item.OnWantSleep += WantSleepHandler;
            item.OnWantSettings += WantSettingsHandler;
            item.UpdateState();
            item.gameObject.SetActive(true);
            _items.Add(item);
        }

        private void RemoveItem(GameEntityItem item)
        {
            item.OnWantWakeUp -= WantWakeUpHandler;
            item.OnWantSleep -= WantSleepHandler;
            item.OnWantSettings -= WantSettingsHandler;
            Destroy(item.gameObject);
        }

        private void GameStateHandler(int gameId, GameState oldState, GameState newState)
            => UpdateItemState(gameId);

        private void UpdateItemState(int gameId) 
            => _items.Find(i => i.GameId == gameId)?.UpdateState();

        private void WantWakeUpHandler(int gameId)
            => UpdateStateAndSend(gameId, true);

        private void WantSleepHandler(int gameId)
            => UpdateStateAndSend(gameId, false);

        private void WantSettingsHandler(int gameId)
        {
            RemoveSettingsItemIfNeed();
            AddGameSettingsItemIfCan(gameId);
        }

        /// <summary>
        /// A wake-up adds an entry only when the game is not already listed, stamped with the
        /// current server time as its start. A sleep removes the entry only when it is present. In
        /// the other two cases the list is sent unchanged.
        /// </summary>
        private void UpdateStateAndSend(int gameId, bool isNonSleeping)
        {
            GamesData data = EventSharedModel.GetOrInitServer<GamesData>((int)EventDataId.Games);
            GameData gameData = data.FindNonSleepingGame(gameId);
            if (isNonSleeping && gameData == null) 
                data.NonSleepingGames.Add(new GameData {GameId = gameId, StartServerTime = ServerService.GetServerTime()});
            else if (!isNonSleeping && gameData != null)
                data.NonSleepingGames.Remove(gameData);

            SetStateAsSending();
            CommunicationSystem.SendServerShared(data, SetStateAsSent);
        }

        /// <summary>
        /// A game without settings opens no form, but WantSettingsHandler has already removed any
        /// previous one.
        /// </summary>
        private void AddGameSettingsItemIfCan(int gameId)
        {
            if (!GamesSettingsModel.CanHaveSettings(gameId))
                return;

            var settingsPrefab = GamesSettingsModel.GetSettingsPrefab(gameId);
            var settingsItemGameObject = Instantiate(settingsPrefab, _transformSettingsContainer);
            _currentSettingsItem = settingsItemGameObject.GetComponent<BaseGameSettingsItem>();
            // The form receives both the game id and the id of its settings data, which it uses to
            // load the shared data and filter data events.
            _currentSettingsItem.Init(gameId, GamesSettingsModel.GetSettingsDataId(gameId));
            _currentSettingsItem.OnStartSending += SetStateAsSending;
            _currentSettingsItem.OnSendingSuccess += SetStateAsSent;
            _currentSettingsItem.OnWantClose += SettingsWantCloseHandler;
            _currentSettingsItem.gameObject.SetActive(true);
        }

        private void SettingsWantCloseHandler()
        {
            // The row is refreshed first because its wake-up button depends on whether settings
            // have been received, and the form may have changed that.
            UpdateItemState(_currentSettingsItem.GameId);
            RemoveSettingsItemIfNeed();
        }

        private void RemoveSettingsItemIfNeed()
        {
            if (!_currentSettingsItem)
                return;

            var settingsItemGameObject = _currentSettingsItem.gameObject;
            
            _currentSettingsItem.OnStartSending -= SetStateAsSending;
            _currentSettingsItem.OnSendingSuccess -= SetStateAsSent;
            _currentSettingsItem.OnWantClose -= SettingsWantCloseHandler;

            // The field is cleared before Destroy because Unity destroys objects only at the end
            // of the frame, so the field would otherwise still point at a live form.
            _currentSettingsItem = null;
            Destroy(settingsItemGameObject);
        }
    }
}
