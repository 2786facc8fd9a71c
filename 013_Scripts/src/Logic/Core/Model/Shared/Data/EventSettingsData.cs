/*
 * Firestore-mapped event settings stored as shared server data under data id 1. The property
 * defaults apply until a stored copy arrives. The class also caches a WaitForSeconds built from
 * KeepConnectionInterval.
 */
using Firebase.Firestore;
using UnityEngine;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;

namespace CyveVik.Core.Model.Shared.Data
{
    [FirestoreData]
    public class EventSettingsData : ServerSharedData
    {
        public const int Id = 1;

        /// <summary>
        /// These cache fields carry no FirestoreProperty, so they stay local and are not mapped to
        /// Firestore.
        /// </summary>
        private WaitForSeconds _keepConnectionWait;
        private float _lastWaitKeepConnectionInterval;
        
        [FirestoreProperty]
        public bool UseNearbyRooms { get; set; } = true;
        
        [FirestoreProperty]
        public int EventVersion { get; set; }

        [FirestoreProperty]
        public float UserPingDataInterval { get; set; } = 20;
        
        [FirestoreProperty]
        public int MinSearchLength { get; set; } = 1;
        
        [FirestoreProperty]
        public float MaxPhotonObserverInterval { get; set; } = 3;
        
        [FirestoreProperty]
        public float KeepConnectionInterval { get; set; } = 2.0f;
        
        [FirestoreProperty]
        public float DelayBeforeSwitchRoomAndChannels { get; set; } = 1.0f;
        
        [FirestoreProperty]
        public float RequestServerDataInterval { get; set; } = 20;
        
        public EventSettingsData()
        {
            DataId = Id;
        }

        public WaitForSeconds KeepConnectionWait
        {
            get
            {
                // The paired <= and >= checks amount to equality. With 2.0 cached and the interval
                // changed to 2.5, the second check fails and a new WaitForSeconds(2.5) is built.
                // While the interval stays 2.0, the same instance is returned.
                if (_keepConnectionWait != null 
                    && KeepConnectionInterval <= _lastWaitKeepConnectionInterval 
                    && KeepConnectionInterval >= _lastWaitKeepConnectionInterval)
                {
                    return _keepConnectionWait;
                }

                _lastWaitKeepConnectionInterval = KeepConnectionInterval;
                _keepConnectionWait = new WaitForSeconds(KeepConnectionInterval);

                return _keepConnectionWait;
            }
        }
    }
}
