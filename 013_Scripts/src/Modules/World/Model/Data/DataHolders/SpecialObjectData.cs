/*
 * Server-shared Firestore record under DataId 4 listing active special-object ids, initialized to
 * an empty array rather than null.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;

namespace CyveVik.App.Modules.World.Model.Data
{
    [FirestoreData]
    public class SpecialObjectsData : ServerSharedData
    {
        public SpecialObjectsData() { DataId = 4; }
        [FirestoreProperty]
        public int[] ActiveIds { get; set; } = new int[0];
    }
}
