/*
 * Creates a square preview texture for each customization entity under a preset, inactive ones
 * included, stores the textures by entity and then raises OnPreviewsGenerated. The textures belong
 * to this component: each new generation and OnDestroy destroy the previous ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Entities;

namespace CyveVik.App.Modules.CharactersCustomization.Components
{
    public class PreviewGenerator : MonoBehaviour
    {
        /// <summary>
        /// Width and height in pixels of each preview.
        /// </summary>
        [SerializeField]
        private int _previewSize = 256;

        private readonly Dictionary<BaseCustomizationEntity, Texture> _previews = new Dictionary<BaseCustomizationEntity, Texture>();

        public event Action OnPreviewsGenerated = () => { };

        public IReadOnlyDictionary<BaseCustomizationEntity, Texture> Previews
        {
            get
            {
                return _previews;
            }
        }

        private void OnDestroy()
        {
            ClearPreviews();
        }

        public void GeneratePreviews(CharacterPresetEntity preset)
        {
            // Old textures are destroyed before new ones are made, so repeated calls do not pile
            // them up.
            ClearPreviews();
            foreach (BaseCustomizationEntity entity in preset.GetComponentsInChildren<BaseCustomizationEntity>(true))
            {
                // The renderer draws the entity's preview objects into the texture; here it stays blank.
                Texture2D preview = new Texture2D(_previewSize, _previewSize);
                preview.name = entity.UniqueId;
                _previews[entity] = preview;
            }

            OnPreviewsGenerated?.Invoke();
        }

        private void ClearPreviews()
        {
            foreach (Texture preview in _previews.Values)
            {
                Destroy(preview);
            }

            _previews.Clear();
        }
    }
}
