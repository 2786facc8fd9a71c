/*
 * Builds shader property names from shared fragments and turns them into Unity property IDs that
 * the utility classes pass to Material getters and setters. Each name is the underscore prefix
 * followed by a subject and suffixes. Each ID comes from Shader.PropertyToID on that name when the
 * class is first initialized. Materials are then read and written by integer ID instead of by
 * string.
 */
using UnityEngine;

namespace PrinoNo.ShadersLib.Legacy.Common.Constants
{
    public static class SexyShadersConstants
    {
        /// <summary>
        /// Every property name below starts with this prefix, so changing it renames all of them at
        /// once; the results must still match the names the shaders declare.
        /// </summary>
        public const string Prefix = "_";

        // properties subjects 
        public const string Color = "Color";
        public const string Texture = "Texture";

        // properties suffixes
        public const string Factor = "Factor";
        public const string Offset = "Offset";
        public const string Scale = "Scale";
        public const string Transition = "Transition";

        public const string Hue = "Hue";
        public const string Saturation = "Saturation";
        public const string Value = "Value";

        public const string Left = "Left";
        public const string Right = "Right";
        public const string Bottom = "Bottom";
        public const string Top = "Top";

        // distance factor
        private const string Distance = "Distance";
        /// <summary>
        /// Concatenates to "DistanceFactor", so the three names below resolve to
        /// "_DistanceFactorOffset", "_DistanceFactorScale" and "_DistanceFactorTransition".
        /// </summary>
        private const string DistanceFactor = Distance + Factor;
        private const string PropertyDistanceFactorOffset = Prefix + DistanceFactor + Offset;
        private const string PropertyDistanceFactorScale = Prefix + DistanceFactor + Scale;
        private const string PropertyDistanceFactorTransition = Prefix + DistanceFactor + Transition;

        // frame
        private const string Frame = "Frame";
        /// <summary>
        /// Each frame edge name is prefix, "Frame", the side and "Offset", for example
        /// "_FrameLeftOffset"; the four differ only in the side fragment.
        /// </summary>
        private const string PropertyFrameLeftOffset = Prefix + Frame + Left + Offset;
        private const string PropertyFrameRightOffset = Prefix + Frame + Right + Offset;
        private const string PropertyFrameBottomOffset = Prefix + Frame + Bottom + Offset;
        private const string PropertyFrameTopOffset = Prefix + Frame + Top + Offset;

        // hsv_targets 
        private const string HsvTargets = nameof(HsvTargets);
        /// <summary>
        /// nameof yields the identifier text itself, so renaming one of these identifiers also
        /// changes the property name it produces.
        /// </summary>
        private const string MaxDeviationsFromHsvTargets = nameof(MaxDeviationsFromHsvTargets);
        private const string NumHsvTargets = nameof(NumHsvTargets);

        private const string PropertyHsvTargets = Prefix + HsvTargets;
        private const string PropertyMaxDeviationsFromHsvTargets = Prefix + MaxDeviationsFromHsvTargets;
        /// <summary>
        /// This one count property serves both vector-array properties above, and SexyShadersUtil
        /// reads and writes both lists against it.
        /// </summary>
        private const string PropertyNumHsvTargets = Prefix + NumHsvTargets;

        // target_hsv
        private const string Target = nameof(Target);
        private const string MaxDeviationFromTarget = nameof(MaxDeviationFromTarget);
        private const string PropertyTargetHue = Prefix + Target + Hue;
        private const string PropertyTargetSaturation = Prefix + Target + Saturation;
        private const string PropertyTargetValue = Prefix + Target + Value;
        
        /// <summary>
        /// Names the per-channel tolerance around the single target colour, e.g.
        /// "_MaxDeviationFromTargetHue"; the singular "Deviation" here differs from the plural in
        /// the array property.
        /// </summary>
        private const string PropertyMaxDeviationFromTargetHue = Prefix + MaxDeviationFromTarget + Hue;
        private const string PropertyMaxDeviationFromTargetSaturation = Prefix + MaxDeviationFromTarget + Saturation;
        private const string PropertyMaxDeviationFromTargetValue = Prefix + MaxDeviationFromTarget + Value;

        // properties ids
        public static readonly int IdDistanceFactorOffset = Shader.PropertyToID(PropertyDistanceFactorOffset);
        public static readonly int IdDistanceFactorScale = Shader.PropertyToID(PropertyDistanceFactorScale);
        public static readonly int IdDistanceFactorTransition = Shader.PropertyToID(PropertyDistanceFactorTransition);

        public static readonly int IdFrameLeftOffset = Shader.PropertyToID(PropertyFrameLeftOffset);
        public static readonly int IdFrameRightOffset = Shader.PropertyToID(PropertyFrameRightOffset);
        public static readonly int IdFrameBottomOffset = Shader.PropertyToID(PropertyFrameBottomOffset);
        public static readonly int IdFrameTopOffset = Shader.PropertyToID(PropertyFrameTopOffset);

        public static readonly int IdHsvTargets = Shader.PropertyToID(PropertyHsvTargets);
        public static readonly int IdMaxDeviationsFromHsvTargets = Shader.PropertyToID(PropertyMaxDeviationsFromHsvTargets);
        public static readonly int IdNumHsvTargets = Shader.PropertyToID(PropertyNumHsvTargets);

        public static readonly int IdTargetHue = Shader.PropertyToID(PropertyTargetHue);
        public static readonly int IdTargetSaturation = Shader.PropertyToID(PropertyTargetSaturation);
        public static readonly int IdTargetValue = Shader.PropertyToID(PropertyTargetValue);
        
        public static readonly int IdMaxDeviationFromTargetHue = Shader.PropertyToID(PropertyMaxDeviationFromTargetHue);
        public static readonly int IdMaxDeviationFromTargetSaturation = Shader.PropertyToID(PropertyMaxDeviationFromTargetSaturation);
        public static readonly int IdMaxDeviationFromTargetValue = Shader.PropertyToID(PropertyMaxDeviationFromTargetValue);
    }
}
