/*
 * Sets one blend shape, chosen by index, to the same weight on every listed skinned mesh.
 */
using UnityEngine;

namespace CyveVik.App.Modules.CharactersCustomization.Controllers
{
    public class FeatureBlendshapesController : MonoBehaviour
    {
        [SerializeField] SkinnedMeshRenderer[] _skinnedMeshes;

        public void SetFeature(int index, float weight)
        {
            foreach (var skinnedMesh in _skinnedMeshes)
            {
                skinnedMesh.SetBlendShapeWeight(index, weight);
            }
        }
    }
}
