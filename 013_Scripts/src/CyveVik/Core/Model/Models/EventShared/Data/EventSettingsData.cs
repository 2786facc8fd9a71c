/*
 * Event-wide settings stored in Firestore as shared server data under the Settings data id, with
 * in-code defaults for each property, plus a cached WaitForSeconds built from
 * KeepConnectionInterval.
 */
using Firebase.Firestore;
using UnityEngine;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;
using CyveVik.Core.Model.Common.Enumerations;

namespace CyveVik.Core.Model.Models.EventShared.Data
{
    [FirestoreData]
    public class EventSettingsData : ServerSharedData
    {
        /// <summary>
        /// These cache fields carry no FirestoreProperty attribute, so Firestore neither reads nor
        /// writes them.
        /// </summary>
        private WaitForSeconds _keepConnectionWait;
        private float _lastWaitKeepConnectionInterval;

        [FirestoreProperty] public int EventVersion { get; set; }
        [FirestoreProperty] public bool UseNearbyRooms { get; set; } = true;
        [FirestoreProperty] public float UserPingDataInterval { get; set; } = 20f;

        [FirestoreProperty] public int MinSearchLength { get; set; } = 2;
        [FirestoreProperty] public float MaxPhotonObserverInterval { get; set; } = 3;
        [FirestoreProperty] public float KeepConnectionInterval { get; set; } = 2;
        [FirestoreProperty] public float DelayBeforeSwitchRoomAndChannels { get; set; } = 1;

        public EventSettingsData() => DataId = (int)EventSharedDataId.Settings;

        public WaitForSeconds KeepConnectionWait
        {
            get
            {
                // Rebuilds only when the interval differs from the one the cached object was made
                // with: interval 2 is reused on every read until it becomes 5, and then one new
                // wait is created.
                if(_keepConnectionWait is null || KeepConnectionInterval > _lastWaitKeepConnectionInterval || KeepConnectionInterval < _lastWaitKeepConnectionInterval)
                {
                    _lastWaitKeepConnectionInterval = KeepConnectionInterval;
                    _keepConnectionWait = new WaitForSeconds(KeepConnectionInterval);
                }

                return _keepConnectionWait;
            }
        }
    }
}
