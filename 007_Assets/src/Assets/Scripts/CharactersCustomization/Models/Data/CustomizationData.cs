/*
 * Saved look of one character, mapped to a Firestore document through the Firestore attributes on
 * the class and on each property.
 */
using System.Collections.Generic;
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data;

namespace CyveVik.App.Modules.CharactersCustomization.Models.Data
{
    [FirestoreData]
    public class CustomizationData : SerializedData
    {
        [FirestoreProperty] public string TorsId { get; set; }
        [FirestoreProperty] public string PantsId { get; set; }
        [FirestoreProperty] public string HaircutId { get; set; }
        [FirestoreProperty] public string SuitId { get; set; }
        [FirestoreProperty] public string BellyId { get; set; }
        [FirestoreProperty] public string ShoesId { get; set; }
        [FirestoreProperty] public bool UseTorsInsteadSuit { get; set; }
        /// <summary>
        /// May be null, in which case SetView applies no features; list index i is the feature
        /// index.
        /// </summary>
        [FirestoreProperty] public List<float> BlendshapesValues { get; set; }
        [FirestoreProperty] public int HaircutColorIndex { get; set; }
        [FirestoreProperty] public int HaircutColorGradation { get; set; }
        /// <summary>
        /// Used directly as a zero-based gradation index into the shared body and head materials.
        /// </summary>
        [FirestoreProperty] public int BodyColorGradation { get; set; }
    }
}
