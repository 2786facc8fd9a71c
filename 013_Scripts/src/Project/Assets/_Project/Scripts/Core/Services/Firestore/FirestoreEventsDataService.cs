/*
 * Reads and writes event records in Firestore: the "events" collection, an "exposedEvents"
 * collection holding an ExposedEventData per event under the same document ID, and per-user
 * "events" subcollections under "usersAvailableEvents". Most methods first require the signed-in
 * AuthService user to be an admin and throw otherwise; GetAllAvailableForUserEvent and
 * GetExposedPrivateActualEventsModelsAsync skip that check. Events are found by their integer
 * EventId field, not by document ID, so RequestEventByIdAsync is the lookup that the update paths
 * rely on. Every query reads from the server rather than the local cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Firestore;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Firestore.Exceptions;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Core.Services.Server.Model.Data;
using CyveVik.Core.Constants;

namespace CyveVik.Core.Services.Firestore
{
    internal class FirestoreEventsDataService : IDatabaseEventsDataService
    {
        private const string EventsCollectionName   = "events";
        private const string ExposedEventsCollectionName = "exposedEvents";
        
        /// <summary>
        /// Thrown as a plain Exception by every admin-only method when CheckAdminUser returns
        /// false.
        /// </summary>
        private const string UserHasntAdminRoleErrorMessage = "This request isn't allowed. User hasn't admin role.";

        private FirebaseFirestore _database;
        
        public FirestoreEventsDataService()
        {
            _database = FirebaseFirestore.DefaultInstance;
        }
        
        public async Task UpdateUsersEventsDataAsync(int eventId, IReadOnlyList<UserEventsDataByDocId> data)
        {
            if (CheckAdminUser() == false) throw new Exception(UserHasntAdminRoleErrorMessage);
            WriteBatch batch = _database.StartBatch();
            
            // Throws EventDoesntExistException when no event has this EventId, so nothing in the
            // batch is committed.
            var eventInfo   = await RequestEventByIdAsync(eventId);
            var firestoreId = eventInfo.FirestoreDocId;
            foreach (var d in data)
            {
                var eventsRef = _database.Collection("usersAvailableEvents").Document(d.DocId).Collection("events");
                foreach (var e in d.Events)
                {
                    // Each entry goes under its own FirestoreDocId, falling back to the event's
                    // document ID when that is null; Set replaces the whole document.
                    batch.Set(eventsRef.Document(e.FirestoreDocId ?? firestoreId), e);
                }
            }

            // All writes for all users commit together as one atomic batch.
            await batch.CommitAsync();
        }

        private static bool CheckAdminUser()
        {
            // No signed-in user counts as not an admin.
            return AuthService.User != null && AuthService.User.IsAdmin;
        }

        public async Task CreateOrUpdateEventDataAsync(GlobalEventData data)
        {
            if (CheckAdminUser() == false) throw new Exception(UserHasntAdminRoleErrorMessage);
            
            GlobalEventData oldEventData = null;

            // A missing event is expected here; swallowing the exception leaves oldEventData null,
            // which selects the create branch below.
            try
            {
                oldEventData = await RequestEventByIdAsync(data.EventId);
            }
            catch (EventDoesntExistException) { }
            
            DocumentReference eventDocRef;
            if (oldEventData != null) 
            {
                // An existing event is overwritten in place, keeping its document ID.
                eventDocRef = _database.Collection(EventsCollectionName).Document(oldEventData.FirestoreDocId);
            }
            else
            {
                // Document() with no path makes a reference with a newly generated ID.
                eventDocRef = _database.Collection(EventsCollectionName).Document();
            }
            await eventDocRef.SetAsync(data);
            // The exposed copy reuses the event's document ID so the two stay paired; it is a
            // separate write made after the main one.
            await _database.Collection(ExposedEventsCollectionName).Document(eventDocRef.Id).SetAsync(new ExposedEventData(data));
        }

        public async Task<GlobalEventData> RequestEventByIdAsync(int eventId)
        {
            if (CheckAdminUser() == false) throw new Exception(UserHasntAdminRoleErrorMessage);
            
            // Limit(1) means that if several documents share an EventId, only one is returned.
            QuerySnapshot snapshot = await _database.Collection(EventsCollectionName).WhereEqualTo("EventId", eventId).Limit(1).GetSnapshotAsync(Source.Server);
            if (snapshot.Documents.Count() == 0) throw new EventDoesntExistException(eventId);
            return snapshot.Documents.ElementAt(0).ConvertTo<GlobalEventData>();
        }

        /// <summary>
        /// Use method only for admins.
        /// </summary>
        public async Task<IReadOnlyList<GlobalEventData>> GetAllEvents()
        {
            if (CheckAdminUser() == false) throw new Exception(UserHasntAdminRoleErrorMessage);
            
            QuerySnapshot snapshot = await _database.Collection(EventsCollectionName).GetSnapshotAsync(Source.Server);
            return snapshot.Documents.Select(d => d.ConvertTo<GlobalEventData>()).ToList();
        }
        
        public async Task<IReadOnlyList<GlobalEventData>> GetAllAvailableForUserEvent()
        {
            var eventsCollectionRef = _database.Collection(EventsCollectionName);
            List<GlobalEventData> result = new List<GlobalEventData>();
            
            // Public events need no membership, only to be marked actual.
            var publicSnapshot = await eventsCollectionRef.WhereEqualTo("IsPrivate", false)
                                                            .WhereEqualTo("IsActual", true)
                                                            .GetSnapshotAsync(Source.Server);
            result.AddRange(publicSnapshot.Documents.Select(d => d.ConvertTo<GlobalEventData>()).ToArray());

            // Cast to object because WhereIn takes a list of objects; the IDs come from the user's
            // own event entries.
            var ids = AuthService.User.UserEventData.Select(e => e.FirestoreDocId).Cast<object>().ToList();
            // Private events are fetched only for email-verified users who hold at least one event
            // entry.
            if (ids.Count > 0 && AuthService.User.IsEmailVerified)
            {
                var privateSnapshot = await eventsCollectionRef.WhereIn(FieldPath.DocumentId, ids)
                                                                    .WhereEqualTo("IsPrivate", true)
                                                                    .WhereEqualTo("IsActual", true)
                                                                    .GetSnapshotAsync(Source.Server);

                // Private events whose EventId is already in the result are skipped.
                result.AddRange(privateSnapshot.Documents.Select(d => d.ConvertTo<GlobalEventData>()).ToArray()
                    .Where(e1 => !result.Exists(e2 => e2.EventId == e1.EventId)));
            }

            return result;
        }
        
        public async Task<IReadOnlyList<ExposedEventData>> GetExposedPrivateActualEventsModelsAsync()
        {
            QuerySnapshot snapshot = await _database.Collection(ExposedEventsCollectionName).GetSnapshotAsync(Source.Server);
            // The private and actual filter runs in memory after the whole collection is
            // downloaded.
            return snapshot.Documents.Select(d => d.ConvertTo<ExposedEventData>()).Where(e => e.IsPrivate && e.IsActual).ToList();
        }

        public async Task<int> GetNewUniqueEventId()
        {
            if (CheckAdminUser() == false) throw new Exception(UserHasntAdminRoleErrorMessage);
            
            int newId;
            
            do
            {
                // Draws a candidate from Values.RandomEventId inside a continuation run on the
                // main thread.
                newId = await Firebase.Extensions.TaskExtension.ContinueWithOnMainThread(Task.CompletedTask, task => Values.RandomEventId);
                QuerySnapshot snapshot = await _database.Collection(EventsCollectionName).WhereEqualTo("EventId", newId).Limit(1).GetSnapshotAsync(Source.Server);
                // A candidate is kept only when no event document has that EventId; otherwise the
                // loop draws again.
                if (snapshot.Documents.Count() == 0) break;
            } while (true);

            return newId;
        }
    }
}
