/*
 * Reads and writes per-event records in Firestore under eventRelatedDatas/{eventId}, split into
 * shared, room and activity subcollections plus one data subcollection per user. Each Update
 * method works as an upsert: it queries by DataId (and also RoomId or ActivityId where the record
 * has one), overwrites the first match, or else adds a new document with a generated id. Each
 * Request method runs the same query and converts the first match to the requested subtype, or
 * returns default(TResult) when nothing matches. Writes look up matches with Source.Server and
 * single reads with Source.Default. RequestAllEventUserData first lists ids from the photonUserIds
 * collection, then gathers every matching user record for the event.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Firestore;
using UnityEngine;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Core.Services.Firestore
{
    internal class FirestoreEventRelatedDataService : IDatabaseEventRelatedDataService
    {
        /// <summary>
        /// Set once in the constructor to the default Firestore instance; every query in this class
        /// goes through it.
        /// </summary>
        private FirebaseFirestore _database;
        
        /// <summary>
        /// Resulting paths: eventRelatedDatas/{eventId}/{shared|room|activity}/{autoId}, and for
        /// users eventRelatedDatas/{eventId}/user/{userId}/data/{autoId}.
        /// </summary>
        private const string RootCollectionName     = "eventRelatedDatas";
        private const string SharedCollectionName   = "shared";
        private const string RoomCollectionName     = "room";
        private const string ActivityCollectionName = "activity";
        private const string UserCollectionName     = "user";
        private const string UserDataCollectionName = "data";

        public FirestoreEventRelatedDataService()
        {
            _database = FirebaseFirestore.DefaultInstance;
        }
        
        public async Task UpdateEventSharedData(int eventId, SharedStoredData data)
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(SharedCollectionName);
            // Source.Server makes the existence check read from the backend rather than the local
            // cache, so it fails instead of using stale data when offline. Limit(1) means that if
            // several documents share the DataId, only one of them is updated.
            var snapshot    = await collection.WhereEqualTo("DataId", data.DataId).Limit(1).GetSnapshotAsync(Source.Server);
            // SetAsync without merge options replaces the whole matched document with data. The
            // else branch's Document() generates a fresh id, so the first write for a DataId
            // creates the record.
            if (snapshot.Count > 0) await snapshot.FirstOrDefault().Reference.SetAsync(data);
            else await collection.Document().SetAsync(data);
        }

        public async Task UpdateEventRoomData(int eventId, RoomStoredData data)
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(RoomCollectionName);
            // A match needs both keys, so DataId 3 in RoomId 1 and DataId 3 in RoomId 2 are stored
            // as two separate documents.
            var snapshot    = await collection.WhereEqualTo("DataId", data.DataId).WhereEqualTo("RoomId", data.RoomId).Limit(1).GetSnapshotAsync(Source.Server);
            if (snapshot.Count > 0) await snapshot.FirstOrDefault().Reference.SetAsync(data);
            else await collection.Document().SetAsync(data);
        }

        public async Task UpdateEventActivityData(int eventId, ActivityStoredData data)
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(ActivityCollectionName);
            var snapshot    = await collection.WhereEqualTo("DataId", data.DataId).WhereEqualTo("ActivityId", data.ActivityId).Limit(1).GetSnapshotAsync(Source.Server);
            if (snapshot.Count > 0) await snapshot.FirstOrDefault().Reference.SetAsync(data);
            else await collection.Document().SetAsync(data);
        }

        public async Task UpdateEventUserData(int eventId, UserStoredData data)
        {
            // User records are nested under a document named by data.UserId, so the DataId only
            // needs to be distinct within one user.
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(UserCollectionName).Document(data.UserId.ToString()).Collection(UserDataCollectionName);
            var snapshot    = await collection.WhereEqualTo("DataId", data.DataId).Limit(1).GetSnapshotAsync(Source.Server);
            if (snapshot.Count > 0) await snapshot.FirstOrDefault().Reference.SetAsync(data);
            else await collection.Document().SetAsync(data);
        }

        public async Task<TResult> RequestEventSharedData<TResult>(int eventId, int dataId) where TResult : SharedStoredData
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(SharedCollectionName);
            // Source.Default tries the server and falls back to the local cache when offline, so
            // reads can return cached values.
            var snapshot    = await collection.WhereEqualTo("DataId", dataId).Limit(1).GetSnapshotAsync(Source.Default);
            // The Count check guarantees FirstOrDefault has a document to convert here.
            if (snapshot.Count > 0) return snapshot.Documents.FirstOrDefault().ConvertTo<TResult>();
            return default(TResult);
        }

        public async Task<TResult> RequestEventRoomData<TResult>(int eventId, int roomId, int dataId) where TResult : RoomStoredData
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(RoomCollectionName);
            var snapshot    = await collection.WhereEqualTo("DataId", dataId).WhereEqualTo("RoomId", roomId).Limit(1).GetSnapshotAsync(Source.Default);
            if (snapshot.Count > 0) return snapshot.Documents.FirstOrDefault().ConvertTo<TResult>();
            return default(TResult);
        }

        public async Task<TResult> RequestEventActivityData<TResult>(int eventId, int activityId, int dataId) where TResult : ActivityStoredData
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(ActivityCollectionName);
            var snapshot    = await collection.WhereEqualTo("DataId", dataId).WhereEqualTo("ActivityId", activityId).Limit(1).GetSnapshotAsync(Source.Default);
            if (snapshot.Count > 0) return snapshot.Documents.FirstOrDefault().ConvertTo<TResult>();
            return default(TResult);
        }

        public async Task<TResult> RequestEventUserData<TResult>(int eventId, int userId, int dataId) where TResult : UserStoredData
        {
            var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(UserCollectionName).Document(userId.ToString()).Collection(UserDataCollectionName);
            var snapshot    = await collection.WhereEqualTo("DataId", dataId).Limit(1).GetSnapshotAsync(Source.Default);
            if (snapshot.Count > 0) return snapshot.Documents.FirstOrDefault().ConvertTo<TResult>();
            return default(TResult);
        }
        
        public async Task<IReadOnlyList<TResult>> RequestAllEventUserData<TResult>(int eventId, int dataId) where TResult : UserStoredData
        {
            Debug.Log("RequestAllEventUserData: Getting photon users ids");
            // The ids found here become the user document names, so they must equal the UserId
            // values that UpdateEventUserData used for those documents.
            var photonIdCollection  = _database.Collection("photonUserIds");
            var photonIdSnapshot    = await photonIdCollection.GetSnapshotAsync(Source.Server);
            var photonIds           = new List<int>();
            // Every document in photonUserIds must carry an integer PhotonUserId field for this
            // read to succeed.
            foreach (var d in photonIdSnapshot) photonIds.Add(d.GetValue<int>("PhotonUserId"));
            var result = new List<TResult>();
            // One server query is awaited per id, one after another, so the time taken grows with
            // the number of ids.
            foreach (var id in photonIds)
            {
                var collection  = _database.Collection(RootCollectionName).Document(eventId.ToString()).Collection(UserCollectionName).Document(id.ToString()).Collection(UserDataCollectionName);
                // Without Limit, every document with this DataId under the user is returned, not
                // only the first.
                var snapshot    = await collection.WhereEqualTo("DataId", dataId).GetSnapshotAsync(Source.Server);
                foreach (var d in snapshot.Documents)
                {
                    // Conversion failures are logged and skipped, so one malformed document does
                    // not discard the records already gathered.
                    try
                    {
                        result.Add(d.ConvertTo<TResult>());
                    }
                    catch (System.Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
            // Empty when there are no ids or no matching documents; it never returns null.
            return result;
        }
    }
}
