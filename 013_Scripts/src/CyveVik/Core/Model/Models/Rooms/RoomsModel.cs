/*
 * Keeps per-room shared data for the current event in two maps, server and session, each indexed
 * by room id and data id. An update is dispatched on the event bus only when its map accepts it as
 * a newer version. PrepareEvent empties both maps between events.
 */
using CyveVik.Core.Model.Common.Data.Firestore.Stored;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Room;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;
using PrinoNo.CoreLib.Patterns.EventBus;

namespace CyveVik.Core.Model.Models.Rooms
{
    public static class RoomsModel
    {
        private static readonly EventBus<RoomStoredFirestoreData> EventBus = new EventBus<RoomStoredFirestoreData>();
        private static readonly StoredDataContainersMap<ServerRoomData>  DataContainersMapServer  = new StoredDataContainersMap<ServerRoomData>();
        private static readonly StoredDataContainersMap<SessionRoomData> DataContainersMapSession = new StoredDataContainersMap<SessionRoomData>();

        public static IEventBusHandling<RoomStoredFirestoreData> DataEvents => EventBus;

        public static void PrepareEvent()
        {
            DataContainersMapServer.Clear();
            DataContainersMapSession.Clear();
        }
        
        public static TData GetOrInitServer<TData>(int roomId, int dataId) where TData : ServerRoomData, new()
        {
            TData container = DataContainersMapServer.GetOrInit<TData>(roomId: roomId, dataId: dataId);
            // Stamps the room id on the returned object each time, so a freshly created container
            // also reports the room it is stored under.
            container.RoomId = roomId;
            return container;
        }

        public static TData GetOrInitSession<TData>(int roomId, int dataId) where TData : SessionRoomData, new()
        {
            TData container = DataContainersMapSession.GetOrInit<TData>(roomId: roomId, dataId: dataId);
            container.RoomId = roomId;
            return container;
        }
        
        public static bool HasServerData(int roomId, int dataId) => DataContainersMapServer.HasData(roomId: roomId, dataId: dataId);
        public static bool HasSessionData(int roomId, int dataId) => DataContainersMapSession.HasData(roomId: roomId, dataId: dataId);

        public static void Handle(ServerRoomData data)
        {
            if(data is null) return;
            // The data is filed under its own RoomId, so that field must be set before Handle;
            // null input is dropped without dispatch.
            bool updated = DataContainersMapServer.UpdateIfNewerVersion(roomId: data.RoomId, data);
            if(updated) EventBus.Dispatching.Dispatch(data);
        }

        public static void Handle(SessionRoomData data)
        {
            if(data is null) return;
            bool updated = DataContainersMapSession.UpdateIfNewerVersion(roomId: data.RoomId, data);
            // Session data follows the same rule in its own map, kept apart from server data that
            // has the same ids.
            if(updated) EventBus.Dispatching.Dispatch(data);
        }
    }
}
