/*
 * Base prefab that receives copied clothes. Awake caches the LODs of the first LODGroup found,
 * AddObjectsToLodParent parents objects and adds their renderers to a cached level, and SetLods
 * writes all levels back at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace CyveVik.App.Modules.CharactersCustomization.Entities
{
    public class BaseCustomizedCharacterEntity : MonoBehaviour
    {
        [SerializeField] Transform[] _lodParents;
        [SerializeField] Renderer[] _headRenderers;

        LODGroup _lodGroup;
        /// <summary>
        /// Keyed by LOD level; LOD is a struct, so edits must be stored back into this map.
        /// </summary>
        Dictionary<int, LOD> _prepearedLods = new Dictionary<int, LOD>();

        private void Awake()
        {
            _lodGroup = GetComponentInChildren<LODGroup>();
            LOD[] lods = _lodGroup.GetLODs();
            for (int i = 0; i < lods.Length; i++)
            {
                _prepearedLods[i] = lods[i];
            }
        }

        public void AddObjectsToLodParent(IReadOnlyList<GameObject> objects, int lodLevel)
        {
            foreach (var obj in objects)
            {
                // Passing false keeps the object's local position, rotation and scale under the
                // new parent.
                obj.transform.SetParent(_lodParents[lodLevel], false);
            }
            var lodInfo = _prepearedLods[lodLevel];
            // Only the first Renderer found in each object is added; Union drops duplicates.
            lodInfo.renderers = lodInfo.renderers.Union(objects.Select((o) => o.GetComponentInChildren<Renderer>())).ToArray();
            _prepearedLods[lodLevel] = lodInfo;
        }

        public void SetLods()
        {
            var lods = new List<LOD>();
            // Reads keys 0 to Count-1 in order, the same keys Awake filled.
            for (int i = 0; i < _prepearedLods.Count; i++)
            {
                lods.Add(_prepearedLods[i]);
            }

            _lodGroup.SetLODs(lods.ToArray());
        }

        public void UpdateHeadMaterial(Material material)
        {
            foreach (var renderer in _headRenderers)
            {
                renderer.material = material;
            }
        }
    }
}
