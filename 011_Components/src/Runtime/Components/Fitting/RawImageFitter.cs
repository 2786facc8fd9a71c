/*
 * Shows a texture and keeps the sibling AspectRatioFitter matched to its proportions.
 */
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Patterns.ComponentsContainer;

namespace PrinoNo.UILib.Components.Fitting
{
    [AddComponentMenu("PrinoNo/RawImageFitter")]
    [RequireComponent(typeof(RawImage), typeof(AspectRatioFitter))]
    public class RawImageFitter : MonoBehaviourWithComponentsContainer
    {
        private RawImage RawImage => GetOrAdd<RawImage>();

        private AspectRatioFitter AspectRatioFitter => GetOrAdd<AspectRatioFitter>();

        public void SetTexture(Texture texture)
        {
            RawImage.texture = texture;
            // Multiplying by 1f avoids integer division, so 1920x1080 gives about 1.78 rather than
            // 1; a null texture sets the ratio to 1.
            AspectRatioFitter.aspectRatio = texture != null 
                ? texture.width*1f/texture.height 
                : 1f;
        }
    }
}
