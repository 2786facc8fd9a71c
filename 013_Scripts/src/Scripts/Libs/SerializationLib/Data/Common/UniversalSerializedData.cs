/*
 * General-purpose bag of a long, an int and typed arrays and lists that each Universal stored
 * record nests as its Data. Collections start empty rather than null, so SerializedData writes
 * empty collections instead of nulls for them. Slots are filled in name order: ActivityStartId,
 * FloatArray, Int, IntArray, PoseList, QuaternionList, StringArray, Vector2List, Vector3List.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using UnityEngine;

namespace CyveVik.Libs.SerializationLib.Data.Common
{
    [FirestoreData]
    public class UniversalSerializedData : SerializedData
    {
        [FirestoreProperty]
        public long ActivityStartId { get; set; }

        [FirestoreProperty]
        public int Int { get; set; }
        
        [FirestoreProperty]
        public int[] IntArray { get; set; } = new int[0];

        [FirestoreProperty]
        public float[] FloatArray { get; set; } = new float[0];
    
        [FirestoreProperty]
        public string[] StringArray { get; set; } = new string[0];

        [FirestoreProperty]
        public List<Vector2SerializedData> Vector2List { get; set; } = new List<Vector2SerializedData>();
        
        [FirestoreProperty]
        public List<Vector3SerializedData> Vector3List { get; set; } = new List<Vector3SerializedData>();
                
        [FirestoreProperty]
        public List<QuaternionSerializedData> QuaternionList { get; set; } = new List<QuaternionSerializedData>();
        
        [FirestoreProperty]
        public List<PoseSerializedData> PoseList { get; set; } = new List<PoseSerializedData>();
    }
}
