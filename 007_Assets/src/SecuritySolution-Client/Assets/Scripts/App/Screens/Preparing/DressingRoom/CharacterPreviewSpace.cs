/*
 * Owns the preview camera and the character it shows. The camera renders into a texture supplied
 * from outside, one preset copy is instantiated under this object, and UpdateAvatarData forwards
 * customization changes to that copy.
 */
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Entities;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Screens.Preparing.DressingRoom
{
    public class CharacterPreviewSpace : MonoBehaviour
    {
        [SerializeField]
        private Camera _camera;
        public CharacterPresetEntity CurrentPreset { get; private set; }

        public void SetCameraRenderTexture(RenderTexture renderTexture)
        {
            _camera.targetTexture = renderTexture;
        }

        public void InstantiateCharacterPreset(CharacterPresetEntity preset)
        {
            if (CurrentPreset != null)
            {
                Destroy(CurrentPreset);
            }

            CurrentPreset = Instantiate(preset);
            CurrentPreset.transform.SetParent(transform);
            CurrentPreset.transform.position = Vector3.zero;
        }

        public void UpdateAvatarData(CustomizationData customizationData)
        {
            // Requires InstantiateCharacterPreset to have run first; otherwise CurrentPreset is
            // null and this throws.
            CurrentPreset.SetView(customizationData);
        }
    }
}
