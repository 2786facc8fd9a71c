/*
 * A game entity that can start running only after its stored settings data has arrived. It
 * registers with GamesSettingsModel for its whole lifetime. When preparation runs, it starts the
 * game at once if settings are already present. Otherwise it subscribes to data events and
 * requests the settings, then starts once matching data arrives. Going to sleep removes the data
 * subscription.
 */
using UnityEngine;
using CyveVik.Core.Model.Common.Data.Firestore.Stored;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.Interfaces;

namespace CyveVik.Gamification.Entities.Game
{
    public abstract class SettingsStoredGameEntity : BaseGameEntity, ISettingsStoredGameEntity
    {
        [SerializeField]
        private GameObject _prefabSettings;
        /// <summary>
        /// Tracks the data subscription so repeated preparations subscribe only once and sleep
        /// unsubscribes only when needed.
        /// </summary>
        private bool _settingsDataHandlerAdded;

        public abstract int SettingsDataId { get; }

        public abstract bool HasReceivedSettings { get; }
        public GameObject PrefabSettings => _prefabSettings;

        protected abstract void AddSettingsDataHandler();
        protected abstract void RemoveSettingsDataHandler();

        protected virtual void Awake()
        {
            GamesSettingsModel.RegisterEntity(this);
        }

        /// <summary>
        /// Unregistration uses the game id, while registration passes the whole entity.
        /// </summary>
        protected virtual void OnDestroy()
        {
            GamesSettingsModel.UnregisterEntity(GameId);
        }

        protected override void PrepareGameRunning()
        {
            base.PrepareGameRunning();
            // The two calls exclude each other: with settings present the game starts and the
            // second call returns, and without them only the subscription and request run.
            RunIfSettingsReceived();
            PrepareIfSettingsNotReceived();
        }

        protected override void Sleep()
        {
            base.Sleep();
            RemoveSettingsDataHandlerIfNeed();
        }

        protected void DataSettingsHandler(StoredFirestoreData data)
        {
            // Data events can carry other data ids, and only this entity's settings id starts the
            // run.
            if (data.DataId == SettingsDataId) RunIfSettingsReceived();
        }

        /// <summary>
        /// Does nothing by default; subclasses that can fetch their settings override it.
        /// </summary>
        protected virtual void RequestSettingsData()
        {

        }

        private void RunIfSettingsReceived()
        {
            if (HasReceivedSettings) StartGameRunning();
        }

        private void PrepareIfSettingsNotReceived()
        {
            if (HasReceivedSettings) return;
            AddSettingsDataHandlerIfNotYet();
            RequestSettingsData();
        }

        private void AddSettingsDataHandlerIfNotYet()
        {
            if (_settingsDataHandlerAdded) return;
            AddSettingsDataHandler();
            _settingsDataHandlerAdded = true;
        }

        private void RemoveSettingsDataHandlerIfNeed()
        {
            if (!_settingsDataHandlerAdded) return;
            RemoveSettingsDataHandler();
            _settingsDataHandlerAdded = false;
        }
    }
}
