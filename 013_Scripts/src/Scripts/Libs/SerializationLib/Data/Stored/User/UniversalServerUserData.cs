/*
 * Concrete server user record carrying a UniversalSerializedData payload, created non-null so its
 * nested slot is filled by default.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Common;

namespace CyveVik.Libs.SerializationLib.Data.Stored.User
{
    [FirestoreData]
    public class UniversalServerUserData : ServerUserData
    {
        [FirestoreProperty] public UniversalSerializedData Data { get; set; } = new UniversalSerializedData();
    }
}
