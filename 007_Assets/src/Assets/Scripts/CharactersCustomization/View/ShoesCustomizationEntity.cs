/*
 * Shoes part that also owns two alternative leg sets, short and long, and SetLegs shows one of
 * them. Its copy method clones the visible leg set and the shoe meshes into per-LOD lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace CyveVik.App.Modules.CharactersCustomization.Entities
{
    public class ShoesCustomizationEntity : BaseCustomizationEntity
    {
        public enum Type
        {
            Short,
            Long
        }

        [Header("Shoes settings")]
        [SerializeField] GameObject[] _shortLegs;
        [SerializeField] GameObject[] _longLegs;

        public virtual void SetLegs(Type type)
        {
            foreach (var go in _shortLegs)
            {
                go.SetActive(type == Type.Short);
            }

            foreach (var go in _longLegs)
            {
                go.SetActive(type == Type.Long);
            }
        }

        public override void SetActive(bool isActive)
        {
            // Hiding also hides both leg sets, but showing does not restore them, so SetLegs has
            // to be called again.
            if (isActive == false)
            {
                foreach (var go in _shortLegs)
                {
                    go.SetActive(false);
                }

                foreach (var go in _longLegs)
                {
                    go.SetActive(false);
                }
            }

            base.SetActive(isActive);
        }

        /// <summary>
        /// Each leg array needs at least one element, because its first entry's activeSelf picks
        /// which set is copied; if neither set is active, only the shoe meshes are copied.
        /// </summary>
        public override IReadOnlyList<IReadOnlyList<GameObject>> CopyActiveObjects(IReadOnlyList<GameObject> exclude)
        {
            List<List<GameObject>> copiedLodObjects = new List<List<GameObject>>();
            if (_shortLegs.FirstOrDefault().activeSelf)
            {
                // Each leg object becomes its own LOD level list, in array order.
                copiedLodObjects = _shortLegs.Select((o) => { var list = new List<GameObject>(); list.Add(Instantiate(o)); return list; }).ToList();
            }
            else if (_longLegs.FirstOrDefault().activeSelf)
            {
                copiedLodObjects = _longLegs.Select((o) => { var list = new List<GameObject>(); list.Add(Instantiate(o)); return list; }).ToList();
            }

            for (int i = 0; i < LodObjects.Count; i++)
            {
                // Adds missing levels: with two short legs and three LOD objects, levels 0 and 1
                // get a leg plus a shoe and level 2 gets only the shoe.
                if (copiedLodObjects.Count <= i)
                {
                    copiedLodObjects.Add(new List<GameObject>());
                }
                copiedLodObjects[i].Add(Instantiate(LodObjects[i]));
            }
            return copiedLodObjects;
        }
    }
}
