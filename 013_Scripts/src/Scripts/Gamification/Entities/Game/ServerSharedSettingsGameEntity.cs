/*
 * A settings-stored game entity that gets its settings from server shared data of type T in
 * EventSharedModel. It watches that model's data events for T and requests the data from the
 * communication system.
 */
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;
using CyveVik.Core.Model.Common.EnumAttributes.Firestore;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Gamification.Entities.Game
{
    public abstract class ServerSharedSettingsGameEntity<T> : SettingsStoredGameEntity  where T : ServerSharedData, new()
    {
        [ServerSharedDataEnum]
        [UnityEngine.SerializeField]
        private int _settingsDataId;

        public override int SettingsDataId => _settingsDataId;

        /// <summary>
        /// Settings count as received once the shared model holds server data for this settings id.
        /// </summary>
        public override bool HasReceivedSettings => EventSharedModel.HasServerData(SettingsDataId);

        protected override void AddSettingsDataHandler()
        {
            EventSharedModel.DataEvents.AddHandler<T>(DataSettingsHandler);
        }

        protected override void RemoveSettingsDataHandler()
        {
            EventSharedModel.DataEvents.RemoveHandler<T>(DataSettingsHandler);
        }

        protected override void RequestSettingsData()
        {
            // Requests the shared data for this id through the system's until-success request, so
            // the caller does not retry.
            CommunicationSystem.RequestSharedUntilSuccess<T>(SettingsDataId, 3f);
        }
    }
}
