/*
 * Turns a saved CustomizationData into a visible preset character, and can bake that look into a
 * standalone copy. SetView must run first: it keeps the data object and drives the clothes,
 * blendshape and color controllers from it. The Update methods change one color field on that kept
 * object and reapply it. GetCharacterByCurrentView clones the active clothes into a fresh base
 * prefab, grouped by LOD level.
 */
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Controllers;
using CyveVik.App.Modules.CharactersCustomization.Models;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Modules.CharactersCustomization.Entities
{
    /// <summary>
    /// These attributes make Unity add the controllers to this object, and GetComponentInChildren
    /// checks the object itself before its children, so the lazy getters below find these
    /// instances.
    /// </summary>
    [RequireComponent(typeof(ClothesController))]
    [RequireComponent(typeof(FeatureBlendshapesController))]
    [RequireComponent(typeof(ColorsController))]
    public class CharacterPresetEntity : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned by GetCharacterByCurrentView; its LOD parents receive the copied clothes.
        /// </summary>
        [SerializeField] BaseCustomizedCharacterEntity _basePrefab;
        [SerializeField] Animator _animator;

        ClothesController _clothesController;
        FeatureBlendshapesController _featureBlendshapesController;
        ColorsController _colorsController;
        /// <summary>
        /// Holds the reference passed to SetView, not a copy, so the Update methods also change the
        /// caller's object; until SetView runs it is null, and the Update methods and
        /// GetCharacterByCurrentView then throw.
        /// </summary>
        CustomizationData _customizationData;

        public ClothesController ClothesController
        {
            get
            {
                // Unity's null check is also true for a destroyed component, so in that case the
                // cache is filled again.
                if (_clothesController == null)
                {
                    _clothesController = GetComponentInChildren<ClothesController>();
                }

                return _clothesController;
            }
        }

        public FeatureBlendshapesController FeatureBlendshapesController
        {
            get
            {
                if (_featureBlendshapesController == null)
                {
                    _featureBlendshapesController = GetComponentInChildren<FeatureBlendshapesController>();
                }

                return _featureBlendshapesController;
            }
        }

        public ColorsController ColorsController
        {
            get
            {
                if (_colorsController == null)
                {
                    _colorsController = GetComponentInChildren<ColorsController>();
                }

                return _colorsController;
            }
        }

        public void SetView(CustomizationData customizationData)
        {
            _customizationData = customizationData;

            ClothesController.SetView(customizationData.HaircutId, customizationData.PantsId, customizationData.SuitId, customizationData.TorsId, customizationData.ShoesId, customizationData.UseTorsInsteadSuit);
            // When the list is null the lifted comparison is false, so no features are set;
            // otherwise list index i is the feature index.
            for (int i = 0; i < customizationData.BlendshapesValues?.Count; i++)
            {
                FeatureBlendshapesController.SetFeature(i, customizationData.BlendshapesValues[i]);
            }

            ColorsController.UpdateHaircutColor(customizationData.HaircutColorIndex, customizationData.HaircutColorGradation);
            ColorsController.UpdateBodyColor(customizationData.BodyColorGradation);
        }

        public void UpdateHaircutIndex(int index)
        {
            _customizationData.HaircutColorIndex = index;
            // Reapplies the stored gradation so the new color index shows at once.
            UpdateHaircutColor(_customizationData.HaircutColorGradation);
        }

        public void UpdateHaircutColor(int gradation)
        {
            _customizationData.HaircutColorGradation = gradation;
            ColorsController.UpdateHaircutColor(_customizationData.HaircutColorIndex, gradation);
        }

        public void UpdateBodyColor(int gradation)
        {
            _customizationData.BodyColorGradation = gradation;
            ColorsController.UpdateBodyColor(gradation);
        }

        public GameObject GetCharacterByCurrentView()
        {
            BaseCustomizedCharacterEntity characterEntity = Instantiate(_basePrefab);
            // Each outer entry of the copy is one LOD level and is matched by index i to the
            // prefab's LOD parents.
            var clothes = ClothesController.CopyActiveClothes();
            for (int i = 0; i < clothes.Count; i++)
            {
                characterEntity.AddObjectsToLodParent(clothes[i], i);
            }

            // The LODGroup is rebuilt only after every level has been filled.
            characterEntity.SetLods();
            // The head material comes from avatar row 0, and BodyColorGradation is used as a
            // zero-based index, so it must be below the shared data's gradation depth.
            characterEntity.UpdateHeadMaterial(CustomizedCharactersModel.CharactersSharedMaterialsData.GetHeadMaterial(0, _customizationData.BodyColorGradation));
            // Rebind resets the animator's bindings against the hierarchy that now includes the
            // new clothes.
            characterEntity.GetComponentInChildren<Animator>().Rebind();
            return characterEntity.gameObject;
        }

        public void SetAnimatorEnabled(bool enabled)
        {
            _animator.enabled = enabled;
        }
    }
}
