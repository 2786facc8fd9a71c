/*
 * Four Firestore-mapped room and user data types, in server and session variants, each extending
 * its core base with a Data property of type UniversalFirestoreData. Every Data starts as a new
 * empty instance, so reading it right after construction needs no null check.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Misc;
using CyveVik.Core.Model.Common.Data.Firestore.Stored;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Room;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;

namespace CyveVik.Gamification.Model.Data {
    [FirestoreData]
    public class UniversalServerRoomData : ServerRoomData {
        [FirestoreProperty] public UniversalFirestoreData Data { get; set; } = new UniversalFirestoreData();
    }

    [FirestoreData]
    public class UniversalServerUserData : ServerUserData {
        [FirestoreProperty] public UniversalFirestoreData Data { get; set; } = new UniversalFirestoreData();
    }

    [FirestoreData]
    public class UniversalSessionRoomData : SessionRoomData {
        [FirestoreProperty] public UniversalFirestoreData Data { get; set; } = new UniversalFirestoreData();
    }

    [FirestoreData]
    public class UniversalSessionUserData : SessionUserData {
        [FirestoreProperty] public UniversalFirestoreData Data { get; set; } = new UniversalFirestoreData();
    }
}
