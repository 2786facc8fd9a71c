/*
 * Dresses a character by turning on one entity per clothing slot, chosen by unique id, and turning
 * off all the others. SetView chooses between a suit and a tors-and-pants pair, fits the shoes to
 * the legs being worn and remembers the chosen entities. CopyActiveClothes later copies the active
 * objects of those entities, grouped by LOD level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Entities;

namespace CyveVik.App.Modules.CharactersCustomization.Controllers
{
    public class ClothesController : MonoBehaviour
    {
        [SerializeField] BaseCustomizationEntity[] _haircuts;
        [SerializeField] BaseCustomizationEntity[] _pants;
        [SerializeField] BaseCustomizationEntity[] _suits;
        [SerializeField] BaseCustomizationEntity[] _tors;
        [SerializeField] ShoesCustomizationEntity[] _shoes;

        /// <summary>
        /// SetView fills this list and CopyActiveClothes reads it; it stays empty until SetView
        /// runs.
        /// </summary>
        readonly List<BaseCustomizationEntity> _activeEntities = new List<BaseCustomizationEntity>();

        public void SetView(string haircutId, string pantsId, string suitId, string torsId, string shoesId, bool useTors)
        {
            // A suit dresses the whole body: the tors and the pants are worn instead of it (or when there is no suit).
            bool wearTors = useTors || string.IsNullOrEmpty(suitId);

            var selected = new List<BaseCustomizationEntity>();
            selected.AddRange(FindById(_haircuts, haircutId));
            // A null id makes FindById yield nothing, which leaves the slot empty. With a suit id
            // and useTors false, only the suit is picked; with useTors true, the suit is dropped
            // and the tors and pants are picked.
            selected.AddRange(FindById(_tors, wearTors ? torsId : null));
            selected.AddRange(FindById(_pants, wearTors ? pantsId : null));
            selected.AddRange(FindById(_suits, wearTors ? null : suitId));
            ShoesCustomizationEntity shoes = FindById(_shoes, shoesId).FirstOrDefault();
            if (shoes != null)
            {
                selected.Add(shoes);
            }

            foreach (var entity in AllEntities().Where((e) => !selected.Contains(e)))
            {
                entity.SetActive(false);
            }

            foreach (var entity in selected)
            {
                entity.SetActive(true);
            }

            if (shoes != null)
            {
                // The shoes take their shape from the pants when tors is worn and from the suit
                // otherwise, and use Short when that slot is empty.
                BaseCustomizationEntity legs = selected.FirstOrDefault((e) => e.CurrentPart == (wearTors ? BaseCustomizationEntity.Part.Pants : BaseCustomizationEntity.Part.Suit));
                shoes.SetLegs(legs != null ? legs.LegsType : ShoesCustomizationEntity.Type.Short);
            }

            _activeEntities.Clear();
            _activeEntities.AddRange(selected);
        }

        public IReadOnlyList<IReadOnlyList<GameObject>> CopyActiveClothes()
        {
            List<List<GameObject>> result = new List<List<GameObject>>();
            foreach (var entity in _activeEntities)
            {
                List<GameObject> hidden = entity.AdditionalObjects.Where((o) => !o.activeSelf).ToList();
                var copies = entity.CopyActiveObjects(hidden);
                // The copies list is indexed by LOD level. An entity with two levels adds only to
                // levels 0 and 1, so result grows to the level count of the deepest entity.
                for (int lodLevel = 0; lodLevel < copies.Count; lodLevel++)
                {
                    if (result.Count <= lodLevel)
                    {
                        result.Add(new List<GameObject>());
                    }

                    result[lodLevel].AddRange(copies[lodLevel]);
                }
            }

            return result;
        }

        private IEnumerable<T> FindById<T>(IEnumerable<T> entities, string uniqueId) where T : BaseCustomizationEntity
        {
            // A null or empty id matches nothing, and Take(1) keeps only the first entity when an
            // id repeats.
            return entities.Where((e) => !string.IsNullOrEmpty(uniqueId) && e.UniqueId == uniqueId).Take(1);
        }

        private IEnumerable<BaseCustomizationEntity> AllEntities()
        {
            return _haircuts.Concat(_pants).Concat(_suits).Concat(_tors).Concat(_shoes);
        }
    }
}
