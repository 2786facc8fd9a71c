/*
 * Keeps activity data in two keyed stores, one for server data and one for session data, and
 * announces accepted updates on a single shared event bus. Handle passes incoming data to its
 * store and dispatches it only when the store reports a newer version. Subscribers read events
 * through DataEvents. The GetOrInit methods hand out stored entries, creating them when absent,
 * and stamp them with the requested activity id.
 */
using CyveVik.Libs.SerializationLib.Data.Stored;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using PrinoNo.CoreLib.Patterns.EventBus;

namespace CyveVik.Core.Model.Activities
{
    public static class ActivitiesModel
    {
        /// <summary>
        /// Server and session data both go through this one bus, so a subscriber receives both
        /// kinds.
        /// </summary>
        private static readonly EventBus<ActivityStoredData> EventBus = new EventBus<ActivityStoredData>();

        public static IEventBusHandling<ActivityStoredData> DataEvents => EventBus;

        private static readonly StoredDataContainersMap<ServerActivityData> DataContainersMapServer = new StoredDataContainersMap<ServerActivityData>();
        private static readonly StoredDataContainersMap<SessionActivityData> DataContainersMapSession = new StoredDataContainersMap<SessionActivityData>();

        /// <summary>
        /// Clears both stores without dispatching any event.
        /// </summary>
        public static void ResetData()
        {
            DataContainersMapServer.ResetData();
            DataContainersMapSession.ResetData();
        }

        /// <summary>
        /// Clears the entries for one activity in both stores. Other activities keep their data.
        /// </summary>
        public static void ResetDataFor(int activityId)
        {
            DataContainersMapServer.ResetDataFor(activityId);
            DataContainersMapSession.ResetDataFor(activityId);
        }

        public static TData GetOrInitServer<TData>(int activityId, int dataId) where TData : ServerActivityData, new()
        {
            var data = DataContainersMapServer.GetOrInit<TData>(activityId, dataId);
            data.ActivityId = activityId; //all [Activity]Data must be prepared for such an assignment
            return data;
        }

        /// <summary>
        /// Builds a throwaway TData only to read its default DataId, then delegates to the two-id
        /// overload.
        /// </summary>
        public static TData GetOrInitServer<TData>(int activityId) where TData : ServerActivityData, new() =>
            GetOrInitServer<TData>(activityId, new TData().DataId);

        public static TData GetOrInitSession<TData>(int activityId, int dataId) where TData : SessionActivityData, new()
        {
            var data = DataContainersMapSession.GetOrInit<TData>(activityId, dataId);
            data.ActivityId = activityId; //all [Activity]Data must be prepared for such an assignment
            return data;
        }

        public static bool HasServerData(int activityId, int dataId)
        {
            return DataContainersMapServer.HasData(activityId, dataId);
        }

        public static bool HasSessionData(int activityId, int dataId)
        {
            return DataContainersMapSession.HasData(activityId, dataId);
        }
        
        public static void Handle(ServerActivityData data)
        {
            // Null input is ignored rather than passed to the store.
            if (data == null) {
                return;
            }
            // The store is keyed by the activity id the data carries. When the store rejects the
            // data, no event is sent.
            var isNewDataActual = DataContainersMapServer.UpdateIfNewerVersion(data.ActivityId, data);
            if (isNewDataActual)
            {
                EventBus.Dispatching.Dispatch(data);
            }
        }
        public static void Handle(SessionActivityData data)
        {
            if (data == null) {
                return;
            }
            var isNewDataActual = DataContainersMapSession.UpdateIfNewerVersion(data.ActivityId, data);
            if (isNewDataActual)
            {
                EventBus.Dispatching.Dispatch(data);
            }
        }
    }
}
