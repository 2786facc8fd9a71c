/*
 * Server-shared Firestore weather record under DataId 3, holding a start hour (default 10), a
 * speed (default 1) and a server time.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;

namespace CyveVik.App.Modules.World.Model.Data
{
    [FirestoreData]
    public class WeatherData : ServerSharedData
    {
        public WeatherData()
        {
            DataId = 3;
        }

        [FirestoreProperty] public float StartHour { get; set; } = 10.0f;
        [FirestoreProperty] public float Speed { get; set; } = 1.0f;
        [FirestoreProperty] public double ServerTime { get; set; }
    }
}
