/*
 * Keeps room data in two maps, one for server data and one for session data, each addressed by
 * room id and data id, and publishes accepted updates on one event bus. Callers read slots through
 * the GetOrInit and Has methods. Incoming data goes through Handle, which passes it to the
 * matching map's UpdateIfNewerVersion and dispatches it only when that call returns true.
 */
using CyveVik.Libs.SerializationLib.Data.Stored;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using PrinoNo.CoreLib.Patterns.EventBus;

namespace CyveVik.Core.Model.Rooms
{
    public static class RoomsModel
    {
        /// <summary>
        /// Both Handle overloads dispatch into this one bus, so DataEvents subscribers receive
        /// server and session room data alike.
        /// </summary>
        private static readonly EventBus<RoomStoredData> EventBus = new EventBus<RoomStoredData>();
        public static IEventBusHandling<RoomStoredData> DataEvents => EventBus;
        
        private static readonly StoredDataContainersMap<ServerRoomData> DataContainersMapServer =
            new StoredDataContainersMap<ServerRoomData>();
        
        private static readonly StoredDataContainersMap<SessionRoomData> DataContainersMapSession =
            new StoredDataContainersMap<SessionRoomData>();

        public static void ResetData()
        {
            DataContainersMapServer.ResetData();
            DataContainersMapSession.ResetData();
        }

        #region Containers
        
        /// <summary>
        /// RoomId is written on every call, so the returned object always carries the room id it
        /// was looked up under.
        /// </summary>
        public static TData GetOrInitServer<TData>(int roomId, int dataId) where TData : ServerRoomData, new()
        {
            var roomData = DataContainersMapServer.GetOrInit<TData>(roomId, dataId);
            roomData.RoomId = roomId;
            return roomData;
        }
        
        public static TData GetOrInitSession<TData>(int roomId, int dataId) where TData : SessionRoomData, new()
        {
            var roomData = DataContainersMapSession.GetOrInit<TData>(roomId, dataId);
            roomData.RoomId = roomId;
            return roomData;
        }
        
        public static bool HasServerData(int roomId, int dataId)
        {
            return DataContainersMapServer.HasData(roomId, dataId);
        }
        
        public static bool HasSessionData(int roomId, int dataId)
        {
            return DataContainersMapSession.HasData(roomId, dataId);
        }

        #endregion
        
        #region Handle
        
        public static void Handle(ServerRoomData data)
        {
            // Null input is dropped before the map is touched, so nothing is stored or dispatched
            // for it.
            if (data == null) 
                return;
            
            // Keyed by the data's own RoomId, so data carrying a wrong room id lands in that
            // room's slot.
            if (!DataContainersMapServer.UpdateIfNewerVersion(data.RoomId, data))
                return;

            EventBus.Dispatching.Dispatch(data);
        }
        
        public static void Handle(SessionRoomData data)
        {
            if (data == null) 
                return;
            
            if (!DataContainersMapSession.UpdateIfNewerVersion(data.RoomId, data))
                return;

            EventBus.Dispatching.Dispatch(data);
        }

        #endregion
    }
}
