/*
 * Applies the shared materials for the hair, body and head colors of one avatar. It looks them up
 * in CustomizedCharactersModel by the avatar index set in the Inspector, together with the chosen
 * color index and gradation.
 */
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Models;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Modules.CharactersCustomization.Controllers
{
    public class ColorsController : MonoBehaviour
    {
        [SerializeField] int _avatarIndex;
        [SerializeField] Renderer[] _haircutRenderers;
        [SerializeField] Renderer[] _bodyRenderers;
        [SerializeField] Renderer[] _headRenderers;

        public void UpdateHaircutColor(int index, int gradation)
        {
            CharactersSharedMaterialsData materials = CustomizedCharactersModel.CharactersSharedMaterialsData;
            SetMaterial(_haircutRenderers, materials.GetHaircutMaterial(_avatarIndex, index, gradation));
        }

        public void UpdateBodyColor(int gradation)
        {
            CharactersSharedMaterialsData materials = CustomizedCharactersModel.CharactersSharedMaterialsData;
            SetMaterial(_bodyRenderers, materials.GetBodyMaterial(_avatarIndex, gradation));
            // The body and the head always change together, with the same gradation.
            SetMaterial(_headRenderers, materials.GetHeadMaterial(_avatarIndex, gradation));
        }

        private void SetMaterial(Renderer[] renderers, Material material)
        {
            foreach (var renderer in renderers)
            {
                // Assigning sharedMaterial puts the same material on every renderer without making
                // a copy per renderer.
                renderer.sharedMaterial = material;
            }
        }
    }
}
