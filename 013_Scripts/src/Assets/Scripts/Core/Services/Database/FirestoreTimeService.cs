/*
 * Gets the current time as fractional seconds since 1970-01-01 from the server's clock. It writes
 * a new document whose field Firestore fills with its own timestamp, reads that field back as UTC,
 * and then deletes the document. A second method computes the same value from the device clock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Firestore;
using CyveVik.Core.Services.Server.ServerTime;

namespace CyveVik.Core.Services.Firestore
{
    public class FirestoreTimeService : IServerTimeService
    {
        private const string CollectionName = "timestamps";
        private const string KeyName = "time";
        private static readonly DateTime StartUnixTime = new DateTime(1970, 1, 1);
        private static readonly Dictionary<string, object> DocData = new Dictionary<string, object>
        {
            {KeyName, FieldValue.ServerTimestamp}
        };

        private readonly FirebaseFirestore _database;

        public FirestoreTimeService()
        {
            _database = FirebaseFirestore.DefaultInstance;
        }

        /// <summary>
        /// Each call writes to a new auto-id document, so concurrent calls never share a timestamp.
        /// The read must follow the completed write, otherwise the field would not be resolved yet.
        /// Example: a stamp of 1970-01-01 00:01:30 UTC yields 90.0.
        /// </summary>
        public async Task<double> GetUnixTime()
        {
            DocumentReference timeDoc = _database.Collection(CollectionName).Document();
            await timeDoc.SetAsync(DocData);
            var snapshot = await timeDoc.GetSnapshotAsync();
            DateTime timeStampDate = snapshot.GetValue<DateTime>(KeyName).ToUniversalTime();
            var result = timeStampDate.Subtract(StartUnixTime).TotalSeconds;
            timeDoc.DeleteAsync();
            return result;
        }

        public double GetLocalUnixTime()
        {
            var currentDate = DateTime.Now;
            currentDate = currentDate.ToUniversalTime();
            return currentDate.Subtract(StartUnixTime).TotalSeconds;
        }
    }
}
