/*
 * Holds event-wide state: the start asset, the current event settings, and one server and one
 * session container of shared data addressed by data id. Handle passes incoming data to its
 * container's UpdateIfNewerVersion and continues only when that returns true. If the data is an
 * EventSettingsData, it becomes EventSettings and its version is checked against the start asset;
 * the data is then dispatched on one bus. PrepareEventWith must run before EventId is read or
 * event settings are handled, since both read StartEventObject.
 */
using System;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Libs.SerializationLib.Data.Stored;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using PrinoNo.CoreLib.Patterns.EventBus;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Model.Shared
{
    public static class SharedModel
    {
        public static event Action OnEventVersionChanged = () => {};
        public static StartEventObject StartEventObject { get; private set; }
        /// <summary>
        /// Starts as a default instance carrying the property defaults. Each accepted
        /// EventSettingsData replaces it rather than updating it, and ResetData leaves it as it is.
        /// </summary>
        public static EventSettingsData EventSettings { get; private set; } = new EventSettingsData();
        public static int EventId => StartEventObject._eventId;

        private static readonly EventBus<SharedStoredData> EventBus = new EventBus<SharedStoredData>();
        public static IEventBusHandling<SharedStoredData> DataEvents => EventBus;
        
        private static readonly StoredDataContainer<ServerSharedData> DataContainerServer =
            new StoredDataContainer<ServerSharedData>();
        
        private static readonly StoredDataContainer<SessionSharedData> DataContainerSession =
            new StoredDataContainer<SessionSharedData>();

        public static void PrepareEventWith(StartEventObject startEventObject)
        {
            StartEventObject = startEventObject;
        }

        public static void ResetData()
        {
            DataContainerServer.ResetData();
            DataContainerSession.ResetData();
        }

        #region Containers
        
        public static TData GetOrInitServer<TData>(int dataId) where TData : ServerSharedData, new()
        {
            return DataContainerServer.GetOrInit<TData>(dataId);
        }
        
        /// <summary>
        /// Builds a throwaway instance only to read the data id its constructor sets; for
        /// EventSettingsData that id is 1.
        /// </summary>
        public static TData GetOrInitServer<TData>() where TData : ServerSharedData, new() =>
            GetOrInitServer<TData>(new TData().DataId);

        public static TData GetOrInitSession<TData>(int dataId) where TData : SessionSharedData, new()
        {
            return DataContainerSession.GetOrInit<TData>(dataId);
        }
        
        public static bool HasServerData(int dataId)
        {
            return DataContainerServer.HasData(dataId);
        }
        
        public static bool HasSessionData(int dataId)
        {
            return DataContainerSession.HasData(dataId);
        }

        #endregion

        #region Handle
        
        public static void Handle(ServerSharedData data)
        {
            if (!DataContainerServer.UpdateIfNewerVersion(data)) 
                return;

            // Runs before Dispatch so subscribers already see the new EventSettings.
            HandleAsEventSettings(data);
            EventBus.Dispatching.Dispatch(data);
        }
        
        public static void Handle(SessionSharedData data)
        {
            if (!DataContainerSession.UpdateIfNewerVersion(data)) 
                return;

            HandleAsEventSettings(data);
            EventBus.Dispatching.Dispatch(data);
        }

        #endregion

        #region Event Settings

        private static void HandleAsEventSettings<TData>(TData data) where TData : SharedStoredData
        {
            if (data is not EventSettingsData eventSettingsData) return;
            EventSettings = eventSettingsData;
            // Suppose the start version is 3. An accepted copy with EventVersion 4 raises
            // OnEventVersionChanged, and so does every later accepted copy that still differs. A
            // copy with version 3 raises nothing.
            if (EventSettings.EventVersion == StartEventObject._eventVersion) return;
            TryCatchUtil.TryInvoke(OnEventVersionChanged);
        }
        
        #endregion
    }
}
