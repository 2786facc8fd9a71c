/*
 * A facade that implements the user, events and event-related database interfaces by forwarding
 * each call unchanged to one of three Firestore-backed services. Those services are created in its
 * constructor. It holds no other state, so admin checks, thrown exceptions and returned values all
 * come straight from the delegates. Code that depends on any of the three interfaces can be given
 * this one object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Firestore;
using CyveVik.Core.Services.Auth.Data;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Core.Services.Server.Model.Data;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
namespace CyveVik.Core.Services.Firestore
{
    internal class FirestoreService : IDatabaseUserService, IDatabaseEventsDataService, IDatabaseEventRelatedDataService
    {
        /// <summary>
        /// These match the collection names "usersAvailableEvents" and "events" that
        /// FirestoreEventsDataService writes per-user event entries to.
        /// </summary>
        public const string UserEventStartDataCollection = "usersAvailableEvents";
        public const string EventIdPrefix = "event";
        public const string SpecificUserAvailablePrivateEventsCollection = "events";
        /// <summary>
        /// Each interface's calls go to exactly one of these three delegates, and they are set once
        /// in the constructor.
        /// </summary>
        private IDatabaseUserService _userService;
        private IDatabaseEventsDataService _eventsDataService;
        private IDatabaseEventRelatedDataService _eventRelatedDataService;

        public FirestoreService()
        {
            _userService = new FirestoreUserService();
            _eventsDataService = new FirestoreEventsDataService();
            _eventRelatedDataService = new FirestoreEventRelatedDataService();
        }
        public async Task<int> GetUniquePhotonUserIdAsync()
        {
            return await _userService.GetUniquePhotonUserIdAsync();
        }
        public async Task<UserInfoDataBuilder> GetUserInfoAsync(GlobalUserData user)
        {
            return await _userService.GetUserInfoAsync(user);
        }
        public async Task SetUserInfoAsync(GlobalUserData user,UserInfoDataBuilder userInfo)
        {
            await _userService.SetUserInfoAsync(user, userInfo);
        }
        public async Task UpdateUsersEventsDataAsync(int eventId, IReadOnlyList<UserEventsDataByDocId> data)
        {
            await _eventsDataService.UpdateUsersEventsDataAsync(eventId, data);
        }
        public async Task CreateOrUpdateEventDataAsync(GlobalEventData data)
        {
            await _eventsDataService.CreateOrUpdateEventDataAsync(data);
        }
        public async Task<GlobalEventData> RequestEventByIdAsync(int eventId)
        {
            return await _eventsDataService.RequestEventByIdAsync(eventId);
        }
        /// <summary>
        /// Throws for non-admin users, as the events service checks the role before querying.
        /// </summary>
        public async Task<IReadOnlyList<GlobalEventData>> GetAllEvents()
        {
            return await _eventsDataService.GetAllEvents();
        }
        /// <summary>
        /// Needs a signed-in user, because the events service reads AuthService.User without a null
        /// check.
        /// </summary>
        public async Task<IReadOnlyList<GlobalEventData>> GetAllAvailableForUserEvent()
        {
            return await _eventsDataService.GetAllAvailableForUserEvent();
        }

        /// <summary>
        /// Awaits the events service's loop, which keeps drawing random ids until one has no
        /// matching event.
        /// </summary>
        public async Task<int> GetNewUniqueEventId()
        {
            return await _eventsDataService.GetNewUniqueEventId();
        }

        public async Task<IReadOnlyList<ExposedEventData>> GetExposedPrivateActualEventsModelsAsync()
        {
            return await _eventsDataService.GetExposedPrivateActualEventsModelsAsync();
        }

        public async Task<TResult> RequestEventActivityData<TResult>(int eventId, int activityId, int dataId) where TResult : ActivityStoredData
        {
            return await _eventRelatedDataService.RequestEventActivityData<TResult>(eventId, activityId, dataId);
        }

        public async Task<TResult> RequestEventRoomData<TResult>(int eventId, int roomId, int dataId) where TResult : RoomStoredData
        {
            return await _eventRelatedDataService.RequestEventRoomData<TResult>(eventId, roomId, dataId);
        }

        public async Task<TResult> RequestEventSharedData<TResult>(int eventId, int dataId) where TResult : SharedStoredData
        {
            return await _eventRelatedDataService.RequestEventSharedData<TResult>(eventId, dataId);
        }

        public async Task UpdateEventActivityData(int eventId, ActivityStoredData data)
        {
            await _eventRelatedDataService.UpdateEventActivityData(eventId, data);
        }

        public async Task UpdateEventRoomData(int eventId, RoomStoredData data)
        {
            await _eventRelatedDataService.UpdateEventRoomData(eventId, data);
        }

        public async Task UpdateEventSharedData(int eventId, SharedStoredData data)
        {
            await _eventRelatedDataService.UpdateEventSharedData(eventId, data);
        }

        public async Task UpdateEventUserData(int eventId, UserStoredData data)
        {
            await _eventRelatedDataService.UpdateEventUserData(eventId, data);
        }

        public async Task<TResult> RequestEventUserData<TResult>(int eventId, int userId, int dataId) where TResult : UserStoredData
        {
            return await _eventRelatedDataService.RequestEventUserData<TResult>(eventId, userId, dataId);
        }
        
        /// <summary>
        /// The events service issues one server query per id listed in photonUserIds, so this can
        /// be slow when there are many ids.
        /// </summary>
        public async Task<IReadOnlyList<TResult>> RequestAllEventUserData<TResult>(int eventId, int dataId) where TResult : UserStoredData
        {
            return await _eventRelatedDataService.RequestAllEventUserData<TResult>(eventId, dataId);
        }

        public async Task<FbAvatarData> GetFbAvatarData(string userId)
        {
            return await _userService.GetFbAvatarData(userId);
        }

        /// <summary>
        /// Unlike the other members, this forwards synchronously and returns no Task for the caller
        /// to await.
        /// </summary>
        public void DeleteDbAvatarData(string userId)
        {
            _userService.DeleteDbAvatarData(userId);
        }

        public async Task SetSignInTimestamp(string userId)
        {
            await _userService.SetSignInTimestamp(userId);
        }
    }
}
