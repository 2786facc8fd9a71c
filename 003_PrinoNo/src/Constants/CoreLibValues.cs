/*
 * Shared naming and numeric constants.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Constants {
    public static class CoreLibValues {
        public const string PrinoNo = "PrinoNo";
        public const string PrinoNoPrefix = "PrinoNo/";

        public const float Euler360 = 360f;
        public const float Euler180 = 180f;
        public const float Euler90 = 90f;
        public const int Bytes4 = 4;
        public const float Half = 0.5f;
        public const int Thousand = 1000;
        /// <summary>
        /// Byte sizes in binary units: Kb is 1024 and Mb is 1024 × 1024 = 1048576.
        /// </summary>
        public const long Kb = 1024;
        public const long Mb = 1048576;

        /// <summary>
        /// Vectors with every component set to 0.5.
        /// </summary>
        public static readonly Vector2 Half2 = Vector2.one * Half;
        public static readonly Vector3 Half3 = Vector3.one * Half;
    }
}
