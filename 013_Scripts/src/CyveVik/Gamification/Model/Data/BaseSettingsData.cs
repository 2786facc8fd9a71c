/*
 * Abstract Firestore-mapped base for game settings data; it adds nothing to ServerSharedData.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;

namespace CyveVik.Gamification.Model.Data {
    [FirestoreData]
    public abstract class BaseSettingsData : ServerSharedData {}
}
