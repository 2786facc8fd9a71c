/*
 * Async storage for data tied to one event. Each request is addressed by event id, a scope key (an
 * activity, room or user id, or none for shared data) and a data id. Requests are generic, so the
 * caller picks which stored-data subclass is returned.
 */
using System.Threading.Tasks;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Services.Server.Database
{
    public interface IDatabaseEventRelatedDataService
    {
        Task<TResult> RequestEventActivityData<TResult>(int eventId, int activityId,
            int dataId) where TResult : ActivityStoredData;

        Task<TResult> RequestEventRoomData<TResult>(int eventId, int roomId,
            int dataId) where TResult : RoomStoredData;

        Task<TResult> RequestEventSharedData<TResult>(int eventId, int dataId) where TResult : SharedStoredData;

        Task<TResult> RequestEventUserData<TResult>(int eventId, int userId,
            int dataId) where TResult : UserStoredData;

        /// <summary>
        /// Returns every user's entry for one data id within the event, rather than a single
        /// user's.
        /// </summary>
        Task<System.Collections.Generic.IReadOnlyList<TResult>>
            RequestAllEventUserData<TResult>(int eventId, int dataId) where TResult : UserStoredData;

        /// <summary>
        /// Updates take only the event id and the data object, with no separate scope or data id
        /// arguments.
        /// </summary>
        Task UpdateEventActivityData(int eventId, ActivityStoredData data);
        Task UpdateEventRoomData(int eventId, RoomStoredData data);
        Task UpdateEventSharedData(int eventId, SharedStoredData data);
        Task UpdateEventUserData(int eventId, UserStoredData data);
    }
}
