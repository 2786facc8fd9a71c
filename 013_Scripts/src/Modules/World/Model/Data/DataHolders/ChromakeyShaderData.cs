/*
 * Firestore-serializable set of chroma-key parameters attached to a video stream. One group holds
 * a key colour split into four float channels plus three offsets. The other holds hue, saturation
 * and value deviation limits, distance-factor settings and four frame offsets. Every property is
 * marked for Firestore so it round-trips through the stored document, and nothing here checks
 * value ranges.
 */
using Firebase.Firestore;
using CyveVik.Libs.SerializationLib.Data;

namespace CyveVik.App.Modules.World.Model.Data
{
    [FirestoreData]
    public class ChromakeyShaderData : SerializedData
    {
        #region Mobile

        /// <summary>
        /// Defaults to false, and every numeric value below starts at zero until it is set or
        /// deserialized.
        /// </summary>
        [FirestoreProperty] public bool UseChromakey { get; set; } = false;

        [FirestoreProperty] public float ColorRed { get; set; }
        [FirestoreProperty] public float ColorGreen { get; set;}
        [FirestoreProperty] public float ColorBlue { get; set; }
        [FirestoreProperty] public float ColorAlpha { get; set; }
        [FirestoreProperty] public float OffsetX { get; set; }
        [FirestoreProperty] public float OffsetY { get; set; }
        [FirestoreProperty] public float OffsetZ { get; set; }

        #endregion

        #region Desktop

        [FirestoreProperty] public float MaxDeviationHue { get; set; }
        [FirestoreProperty] public float MaxDeviationSaturation { get; set; }
        [FirestoreProperty] public float MaxDeviationValue { get; set; }
        [FirestoreProperty] public float DistanceFactorOffset { get; set; }
        [FirestoreProperty] public float DistanceFactorScale { get; set; }
        [FirestoreProperty] public int DistanceFactorTransition { get; set; }
        [FirestoreProperty] public float FrameLeftOffset { get; set; }
        [FirestoreProperty] public float FrameRightOffset { get; set; }
        [FirestoreProperty] public float FrameBottomOffset { get; set; }
        [FirestoreProperty] public float FrameTopOffset { get; set; }

        #endregion
    }
}
