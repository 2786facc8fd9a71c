/*
 * Turns shader property names into Unity's integer property ids once, so material calls can pass
 * the cached ids instead of hashing the strings each time.
 */
using UnityEngine;

namespace CyveVik.Core.Constants
{
    public static class ShadersProperties
    {
        private const string NumSteps = "_NumSteps";
        private const string State = "_State";
        private const string BaseMap = "_BaseMap";
        private const string DetailMask = "_DetailMask";
        private const string DetailAlbedoMap = "_DetailAlbedoMap";
        
        /// <summary>
        /// Filled once on first use of the class, from the matching private names above.
        /// </summary>
        public static readonly int IdNumSteps = Shader.PropertyToID(NumSteps);
        public static readonly int IdState = Shader.PropertyToID(State);
        public static readonly int IdBaseMap = Shader.PropertyToID(BaseMap);
        public static readonly int IdDetailMask = Shader.PropertyToID(DetailMask);
        public static readonly int IdDetailAlbedoMap = Shader.PropertyToID(DetailAlbedoMap);
    }
}
