/*
 * Keeps event-wide shared data in two containers, one for server data and one for session data,
 * each keyed by data id, and announces accepted updates on an event bus. PrepareEventWith has to
 * run before EventId or settings handling, since both read StartEventObject. Incoming data goes
 * through Handle, which stores it only when its version is newer, picks out the settings object
 * and then dispatches.
 */
using System;
using CyveVik.Core.Model.Common.Data.Firestore.Stored;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;
using CyveVik.Core.Model.Models.EventShared.Data;
using PrinoNo.CoreLib.Patterns.EventBus;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Model.Models.EventShared
{
    public static class EventSharedModel
    {
        public static event Action OnEventVersionChanged = () => { };
        /// <summary>
        /// Holds in-code defaults until Handle accepts an EventSettingsData, after which it is the
        /// received instance.
        /// </summary>
        public static EventSettingsData     EventSettings     { get; private set; } = new EventSettingsData();
        public static StartEventObject       StartEventObject { get; private set; }
        
        public static int EventId => StartEventObject._eventId;

        private static readonly EventBus<SharedStoredFirestoreData> EventBus = new EventBus<SharedStoredFirestoreData>();
        private static readonly StoredDataContainer<ServerSharedData> DataContainerServer  = new StoredDataContainer<ServerSharedData>();
        private static readonly StoredDataContainer<SessionSharedData>  DataContainerSession = new StoredDataContainer<SessionSharedData>();

        public static IEventBusHandling<SharedStoredFirestoreData> DataEvents => EventBus;

        public static void PrepareEventWith(StartEventObject startEventObject)
        {
            StartEventObject = startEventObject;
            // Drops data left from a previous event; EventSettings is not reset here and keeps its
            // last value.
            DataContainerServer.Clear();
            DataContainerSession.Clear();
        }

        public static TData GetOrInitServer<TData>(int dataId) where TData : ServerSharedData, new() => DataContainerServer.GetOrInit<TData>(dataId: dataId);
        public static TData GetOrInitSession<TData>(int dataId) where TData : SessionSharedData, new() => DataContainerSession.GetOrInit<TData>(dataId: dataId);

        public static bool HasServerData(int dataId) => DataContainerServer.HasData(dataId: dataId);
        public static bool HasSessionData(int dataId) => DataContainerSession.HasData(dataId: dataId);

        public static void Handle(ServerSharedData data)
        {
            bool updated = DataContainerServer.UpdateIfNewerVersion(data);
            if(updated)
            {
                // Settings are swapped in before the bus dispatch, so listeners already see the
                // new EventSettings.
                HandleAsEventSettings(data);
                EventBus.Dispatching.Dispatch(data);
            }
        }

        public static void Handle(SessionSharedData data)
        {
            bool updated = DataContainerSession.UpdateIfNewerVersion(data);
            if(updated)
            {
                HandleAsEventSettings(data);
                EventBus.Dispatching.Dispatch(data);
            }
        }

        private static void HandleAsEventSettings<TData>(TData data) where TData : SharedStoredFirestoreData
        {
            if(data is EventSettingsData settingsData)
            {
                EventSettings = settingsData;

                // Fires whenever an accepted settings object has a version other than the one the
                // event started with, not only on the first mismatch.
                bool versionChanged = EventSettings.EventVersion != StartEventObject._eventVersion;
                if(versionChanged) TryCatchUtil.TryInvoke(OnEventVersionChanged);
            }
        }
    }
}
