/*
 * Holds the loaded color data and shared material data in static fields and announces through
 * OnDataLoaded when both are present. LoadData starts both module loads at once. Each completion
 * stores its result and calls TryEventInvoke, so the event fires when the second of the two
 * arrives, whichever finishes first. If both are already stored, LoadData raises the event
 * immediately instead. A null result is logged and leaves its field unset, so the event is not
 * raised.
 */
using System;
using UnityEngine;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Modules.CharactersCustomization.Models
{
    public static class CustomizedCharactersModel
    {
        public const string CharacterPresetResourcesPrefix = "CharacterPreset";
        public const string ErrorMessageNullPrefabResult = "CustomizedCharactersModel: Prefab of {0} is null, can't configure characters customization module.";

        private static CharacterColorData _characterColorData;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public static event Action OnDataLoaded = () => { };

        private static CharactersSharedMaterialsData _charactersSharedMaterialsData;

        public static void LoadData()
        {
            if (IsAllDataReady)
            {
                OnDataLoaded?.Invoke();
                return;
            }

            // Requires CharactersCustomizationModule.Instance to be set; the module assigns it in
            // Awake.
            CharactersCustomizationModule.Instance.GetColorDataPrefab((CharacterColorData prefab) =>
            {
                if (prefab == null)
                {
                    Debug.LogError(string.Format(ErrorMessageNullPrefabResult, "ColorData"));
                    return;
                }
                _characterColorData = prefab;
                TryEventInvoke();
            });

            CharactersCustomizationModule.Instance.GetSharedMaterialsDataPrefab((CharactersSharedMaterialsData prefab) =>
            {
                if (prefab == null)
                {
                    Debug.LogError(string.Format(ErrorMessageNullPrefabResult, "SharedMaterialsData"));
                    return;
                }
                _charactersSharedMaterialsData = prefab;
                TryEventInvoke();
            });
        }

        private static bool IsAllDataReady
        {
            get
            {
                return _characterColorData != null && _charactersSharedMaterialsData != null;
            }
        }

        private static void TryEventInvoke()
        {
            if (IsAllDataReady)
            {
                OnDataLoaded?.Invoke();
            }
        }

        public static CharacterColorData CharacterColorData
        {
            get
            {
                return _characterColorData;
            }
        }

        public static CharactersSharedMaterialsData CharactersSharedMaterialsData
        {
            get
            {
                return _charactersSharedMaterialsData;
            }
        }
    }
}
