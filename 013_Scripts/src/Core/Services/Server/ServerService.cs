/*
 * Static entry point to Firestore and server time. Init must run first to create both services.
 * Every request returns at once, and its callback later runs on Unity's main thread through
 * Handle: success gets the result, failure gets the unwrapped exception. Server time is local time
 * plus an offset learned by RequestServerTimeSync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Extensions;
using UnityEngine;
using CyveVik.Core.Services.Firestore;
using CyveVik.Core.Services.Server.Model.Data;
using CyveVik.Core.Services.Server.ServerTime;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Services.Server
{
    public static class ServerService
    {
        private static FirestoreService _database;
        private static IServerTimeService _timeService;
        /// <summary>
        /// Zero until a sync succeeds, so GetServerTime returns local time until then.
        /// </summary>
        private static double _serverTimeOffset;

        /// <summary>
        /// Set to true by the first successful sync and never reset.
        /// </summary>
        public static bool WasServerTimeSynced { get; private set; }

        public static void Init()
        {
            _database = new FirestoreService();
            _timeService = new FirestoreTimeService();
        }

        // \ Section: Time ----------------------------------------------------

        public static void RequestServerTimeSync()
        {
            Handle(_timeService.GetUnixTime(), serverTime =>
            {
                // With a server time of 1000.5 and a local time of 998.0, the offset is 2.5. A
                // later local time of 1010 then gives a server time of 1012.5.
                _serverTimeOffset = serverTime - _timeService.GetLocalUnixTime();
                WasServerTimeSynced = true;
            }, Debug.LogException);
        }

        public static double GetServerTime() => _timeService.GetLocalUnixTime() + _serverTimeOffset;

        /// <summary>
        /// Positive when serverTime lies in the past. The unit is that of the time service's
        /// values; VideoStreamPerformer treats it as seconds.
        /// </summary>
        public static float GetDeltaFromServerTime(double serverTime) => (float) (GetServerTime() - serverTime);

        // \ Section: Events --------------------------------------------------

        public static void RequestAvailableForUserEvents(Action<IReadOnlyList<GlobalEventData>> onSuccess,
            Action<Exception> onFail = null) =>
            Handle(_database.GetAllAvailableForUserEvent(), onSuccess, onFail);

        // \ Section: Event related data --------------------------------------

        public static void RequestEventSharedData<T>(int eventId, int dataId, Action<T> onSuccess,
            Action<Exception> onFail = null) where T : SharedStoredData =>
            Handle(_database.RequestEventSharedData<T>(eventId, dataId), onSuccess, onFail);

        public static void RequestEventRoomData<T>(int eventId, int roomId, int dataId, Action<T> onSuccess,
            Action<Exception> onFail = null) where T : RoomStoredData =>
            Handle(_database.RequestEventRoomData<T>(eventId, roomId, dataId), onSuccess, onFail);

        public static void RequestEventActivityData<T>(int eventId, int activityId, int dataId, Action<T> onSuccess,
            Action<Exception> onFail = null) where T : ActivityStoredData =>
            Handle(_database.RequestEventActivityData<T>(eventId, activityId, dataId), onSuccess, onFail);

        public static void RequestEventUserData<T>(int eventId, int userId, int dataId, Action<T> onSuccess,
            Action<Exception> onFail = null) where T : UserStoredData =>
            Handle(_database.RequestEventUserData<T>(eventId, userId, dataId), onSuccess, onFail);

        public static void UpdateEventSharedData(int eventId, SharedStoredData data, Action onSuccess,
            Action<Exception> onFail) =>
            Handle(_database.UpdateEventSharedData(eventId, data), onSuccess, onFail);

        public static void UpdateEventRoomData(int eventId, RoomStoredData data, Action onSuccess,
            Action<Exception> onFail) =>
            Handle(_database.UpdateEventRoomData(eventId, data), onSuccess, onFail);

        public static void UpdateEventActivityData(int eventId, ActivityStoredData data, Action onSuccess,
            Action<Exception> onFail) =>
            Handle(_database.UpdateEventActivityData(eventId, data), onSuccess, onFail);

        public static void UpdateEventUserData(int eventId, UserStoredData data, Action onSuccess,
            Action<Exception> onFail) =>
            Handle(_database.UpdateEventUserData(eventId, data), onSuccess, onFail);

        // \ Section: Main thread callbacks -----------------------------------

        private static void Handle<T>(Task<T> task, Action<T> onSuccess, Action<Exception> onFail) =>
            Handle((Task) task, () => onSuccess?.Invoke(task.Result), onFail);

        /// <summary>
        /// ContinueWithOnMainThread runs the continuation on Unity's main thread, so callbacks can
        /// use Unity objects.
        /// </summary>
        private static void Handle(Task task, Action onSuccess, Action<Exception> onFail) =>
            task.ContinueWithOnMainThread(t =>
            {
                // Only IsFaulted picks the failure path. The inner exception of the
                // AggregateException is passed on when there is one, so callers see the original
                // error.
                if (t.IsFaulted)
                    onFail?.Invoke(t.Exception?.InnerException ?? t.Exception);
                else
                    onSuccess?.Invoke();
            });
    }
}
