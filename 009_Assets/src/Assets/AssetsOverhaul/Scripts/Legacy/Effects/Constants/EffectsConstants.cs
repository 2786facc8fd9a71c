/*
 * Holds the property names and Unity property IDs for the effects shaders' saturation and value
 * scales and their reference-colour factor. Names are written with a literal underscore rather
 * than a shared prefix constant. Each ID is computed once from its name when the class is
 * initialized.
 */
using UnityEngine;

namespace PrinoNo.ShadersLib.Legacy.Effects.Constants
{
    public static class EffectsConstants
    {
        // basic 
        private const string PropertySaturationScale = "_SaturationScale";
        private const string PropertyValueScale = "_ValueScale";
        
        // reference factor
        private const string Reference = "Reference";
        private const string ReferenceColor = "ReferenceColor";
        private const string ReferenceFactor = "ReferenceFactor";

        private const string PropertyReferenceColor = "_" + ReferenceColor;
        /// <summary>
        /// Builds "_ReferenceFactorOffset"; the scale and transition names follow the same pattern
        /// with their own suffix.
        /// </summary>
        private const string PropertyReferenceFactorOffset = "_" + ReferenceFactor + "Offset";
        private const string PropertyReferenceFactorScale = "_" + ReferenceFactor + "Scale";
        private const string PropertyReferenceFactorTransition = "_" + ReferenceFactor + "Transition";
        
        // properties ids
        public static readonly int IdSaturationScale = Shader.PropertyToID(PropertySaturationScale);
        public static readonly int IdValueScale = Shader.PropertyToID(PropertyValueScale);
        
        public static readonly int IdReferenceColor = Shader.PropertyToID(PropertyReferenceColor);
        public static readonly int IdReferenceFactorOffset = Shader.PropertyToID(PropertyReferenceFactorOffset);
        public static readonly int IdReferenceFactorScale = Shader.PropertyToID(PropertyReferenceFactorScale);
        public static readonly int IdReferenceFactorTransition = Shader.PropertyToID(PropertyReferenceFactorTransition);
    }
}
