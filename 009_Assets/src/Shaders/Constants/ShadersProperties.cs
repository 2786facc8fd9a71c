/*
 * Maps each material property name used by the shader library to an integer ID, computed once
 * through Shader.PropertyToID when the class is first touched. The names stay private, so callers
 * can reach only the IDs, which are cheaper than strings in Material get and set calls. The groups
 * follow the material's settings: base surface, simple detail, extended detail, render mode and
 * shadows, and finally culling, blending and depth-write state. Adding a property takes two steps,
 * a private name and a public ID built from it, and a misspelled name still gets an ID of its own
 * without any error.
 */
using UnityEngine;

namespace PrinoNo.ShadersLib.Constants {
    public static class ShadersProperties {
        /// <summary>
        /// The private strings exist only to feed the IDs below, so each name is spelled in just
        /// one place.
        /// </summary>
        private const string HighlightsAndReflections = "_HighlightsAndReflections";
        private const string EmissionScale = "_EmissionScale";
        private const string Coloring = "_Coloring";
        /// <summary>
        /// Three base colour slots, numbered 0 to 2, sit beside the single _Coloring setting.
        /// </summary>
        private const string BaseColor0 = "_BaseColor0";
        private const string BaseColor1 = "_BaseColor1";
        private const string BaseColor2 = "_BaseColor2";
        private const string BaseMap = "_BaseMap";
        private const string BumpMap = "_BumpMap";
        private const string UniversalMap = "_UniversalMap";
        
        /// <summary>
        /// The simple detail group has its own cutoff, emission scale, blending and coloring, with
        /// three colours and one map, much like the base group.
        /// </summary>
        private const string UseSimpleDetail = "_UseSimpleDetail";
        private const string ApplySimpleDetailFirst = "_ApplySimpleDetailFirst";
        private const string SimpleDetailCutoff = "_SimpleDetailCutoff";
        private const string SimpleDetailEmissionScale = "_SimpleDetailEmissionScale";
        private const string SimpleDetailBlending = "_SimpleDetailBlending";
        private const string SimpleDetailColoring = "_SimpleDetailColoring";
        private const string SimpleDetailColor0 = "_SimpleDetailColor0";
        private const string SimpleDetailColor1 = "_SimpleDetailColor1";
        private const string SimpleDetailColor2 = "_SimpleDetailColor2";
        private const string SimpleDetailMap = "_SimpleDetailMap";
        
        /// <summary>
        /// Unlike the simple group, extended detail has a bump map and a universal map besides
        /// _ExtendedDetailMap, and its switch is _ExtendedDetail rather than a Use-prefixed name.
        /// </summary>
        private const string ExtendedDetail = "_ExtendedDetail";
        private const string ExtendedDetailCutoff = "_ExtendedDetailCutoff";
        private const string ExtendedDetailEmissionScale = "_ExtendedDetailEmissionScale";
        private const string ExtendedDetailBlending = "_ExtendedDetailBlending";
        private const string ExtendedDetailColoring = "_ExtendedDetailColoring";
        private const string ExtendedDetailColor0 = "_ExtendedDetailColor0";
        private const string ExtendedDetailColor1 = "_ExtendedDetailColor1";
        private const string ExtendedDetailColor2 = "_ExtendedDetailColor2";
        private const string ExtendedDetailMap = "_ExtendedDetailMap";
        private const string ExtendedDetailBumpMap = "_ExtendedDetailBumpMap";
        private const string ExtendedDetailUniversalMap = "_ExtendedDetailUniversalMap";
        
        /// <summary>
        /// Render mode, alpha cutoff and shadow receiving settings are kept apart from the detail
        /// groups.
        /// </summary>
        private const string Render = "_Render";
        private const string Cutoff = "_Cutoff";
        private const string ReceiveShadows = "_ReceiveShadows";
        
        /// <summary>
        /// Names for culling, source and destination blend factors, blend operation and depth
        /// writing, so these states can be set per material by ID.
        /// </summary>
        private const string Cull = "_Cull";
        private const string SrcBlend = "_SrcBlend";
        private const string DstBlend = "_DstBlend";
        private const string BlendOp = "_BlendOp";
        private const string ZWrite = "_ZWrite";

        /// <summary>
        /// These fields are static readonly rather than const because PropertyToID runs at runtime.
        /// The type initializer fills them in declaration order, and since the name constants are
        /// compile-time literals, they are ready before any ID is built.
        /// </summary>
        public static readonly int IdHighlightsAndReflections = 
                Shader.PropertyToID(HighlightsAndReflections);
        
        public static readonly int IdEmissionScale = Shader.PropertyToID(EmissionScale);
        public static readonly int IdColoring = Shader.PropertyToID(Coloring);
        
        public static readonly int IdBaseColor0 = Shader.PropertyToID(BaseColor0);
        public static readonly int IdBaseColor1 = Shader.PropertyToID(BaseColor1);
        public static readonly int IdBaseColor2 = Shader.PropertyToID(BaseColor2);
        public static readonly int IdBaseMap = Shader.PropertyToID(BaseMap);
        public static readonly int IdBumpMap = Shader.PropertyToID(BumpMap);
        public static readonly int IdUniversalMap = Shader.PropertyToID(UniversalMap);
        
        public static readonly int IdUseSimpleDetail = Shader.PropertyToID(UseSimpleDetail);
        public static readonly int IdApplySimpleDetailFirst = Shader.PropertyToID(ApplySimpleDetailFirst);
        public static readonly int IdSimpleDetailCutoff = Shader.PropertyToID(SimpleDetailCutoff);
        public static readonly int IdSimpleDetailEmissionScale = Shader.PropertyToID(SimpleDetailEmissionScale);
        public static readonly int IdSimpleDetailBlending = Shader.PropertyToID(SimpleDetailBlending);
        public static readonly int IdSimpleDetailColoring = Shader.PropertyToID(SimpleDetailColoring);
        public static readonly int IdSimpleDetailColor0 = Shader.PropertyToID(SimpleDetailColor0);
        public static readonly int IdSimpleDetailColor1 = Shader.PropertyToID(SimpleDetailColor1);
        public static readonly int IdSimpleDetailColor2 = Shader.PropertyToID(SimpleDetailColor2);
        public static readonly int IdSimpleDetailMap = Shader.PropertyToID(SimpleDetailMap);
        
        public static readonly int IdExtendedDetail = Shader.PropertyToID(ExtendedDetail);
        public static readonly int IdExtendedDetailCutoff = Shader.PropertyToID(ExtendedDetailCutoff);
        public static readonly int IdExtendedDetailEmissionScale = Shader.PropertyToID(ExtendedDetailEmissionScale);
        public static readonly int IdExtendedDetailBlending = Shader.PropertyToID(ExtendedDetailBlending);
        public static readonly int IdExtendedDetailColoring = Shader.PropertyToID(ExtendedDetailColoring);
        public static readonly int IdExtendedDetailColor0 = Shader.PropertyToID(ExtendedDetailColor0);
        public static readonly int IdExtendedDetailColor1 = Shader.PropertyToID(ExtendedDetailColor1);
        public static readonly int IdExtendedDetailColor2 = Shader.PropertyToID(ExtendedDetailColor2);
        public static readonly int IdExtendedDetailMap = Shader.PropertyToID(ExtendedDetailMap);
        public static readonly int IdExtendedDetailBumpMap = Shader.PropertyToID(ExtendedDetailBumpMap);
        public static readonly int IdExtendedDetailUniversalMap = Shader.PropertyToID(ExtendedDetailUniversalMap);
        
        /// <summary>
        /// The render mode ID is separate from the RenderKind enum, so whatever int is stored here
        /// is what the material holds.
        /// </summary>
        public static readonly int IdRender = Shader.PropertyToID(Render);
        public static readonly int IdCutoff = Shader.PropertyToID(Cutoff);
        public static readonly int IdReceiveShadows = Shader.PropertyToID(ReceiveShadows);
        
        /// <summary>
        /// These IDs come last in the initializer and depend on nothing above them.
        /// </summary>
        public static readonly int IdCull = Shader.PropertyToID(Cull);
        public static readonly int IdSrcBlend = Shader.PropertyToID(SrcBlend);
        public static readonly int IdDstBlend = Shader.PropertyToID(DstBlend);
        public static readonly int IdBlendOp = Shader.PropertyToID(BlendOp);
        public static readonly int IdZWrite = Shader.PropertyToID(ZWrite);
    }
}
