/*
 * Serves the character customization assets through Addressables. Each of the three serialized
 * asset references is loaded asynchronously, and the caller's callback receives a component taken
 * from the loaded GameObject. The scene object registers itself as the static Instance in Awake,
 * so callers reach it only after that has run. The female preset prefab and one inactive instance
 * of it are cached in static fields, so later requests are answered at once from the cache. Load
 * failures are logged and reported as a null callback argument.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using CyveVik.App.Modules.CharactersCustomization.Entities;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;

namespace CyveVik.App.Modules.CharactersCustomization
{
    public class CharactersCustomizationModule : MonoBehaviour
    {
        [SerializeField]
        private AssetReference _colorData;

        [SerializeField]
        private AssetReference _sharedMaterialsData;

        [SerializeField]
        private AssetReference _femaleCharacterPreset;

        /// <summary>
        /// Set in Awake; if more than one module object wakes, the last one assigned wins.
        /// </summary>
        public static CharactersCustomizationModule Instance { get; private set; }

        private static CharacterPresetEntity _presetFemalePrefab;

        private static CharacterPresetEntity _presetFemaleInstance;

        /// <summary>
        /// This is a single shared object, so a caller that assigns it and edits its fields changes
        /// this default for every later reader.
        /// </summary>
        public static readonly CustomizationData FemaleDefaultData = new CustomizationData()
        {
            TorsId = "Blouse01",
            PantsId = "PantsFemale01",
            HaircutId = "HairRegular2",
            ShoesId = "ShoesFemaleEspadrilles01",
            HaircutColorIndex = 4,
            HaircutColorGradation = 0,
            BodyColorGradation = 0,
        };

        private void Awake()
        {
            Instance = this;
        }

        public void GetColorDataPrefab(Action<CharacterColorData> onComplete)
        {
            // The callback runs when the Addressables operation completes. On success it receives
            // the CharacterColorData component of the loaded GameObject, which is null if the
            // object has none.
            _colorData.LoadAssetAsync<GameObject>().Completed += (result) =>
            {
                if (result.OperationException != null)
                {
                    Debug.LogException(result.OperationException);
                    onComplete?.Invoke(null);
                    return;
                }

                onComplete?.Invoke(result.Result.GetComponent<CharacterColorData>());
            };
        }

        public void GetSharedMaterialsDataPrefab(Action<CharactersSharedMaterialsData> onComplete)
        {
            _sharedMaterialsData.LoadAssetAsync<GameObject>().Completed += (result) =>
            {
                if (result.OperationException != null)
                {
                    Debug.LogException(result.OperationException);
                    onComplete?.Invoke(null);
                    return;
                }

                onComplete?.Invoke(result.Result.GetComponent<CharactersSharedMaterialsData>());
            };
        }

        public void GetFemalePresetPrefab(Action<CharacterPresetEntity> onComplete)
        {
            // A cache hit invokes the callback synchronously, before this method returns, instead
            // of starting another load.
            if (_presetFemalePrefab != null)
            {
                onComplete?.Invoke(_presetFemalePrefab);
                return;
            }

            _femaleCharacterPreset.LoadAssetAsync<GameObject>().Completed += (result) =>
            {
                if (result.OperationException != null)
                {
                    Debug.LogException(result.OperationException);
                    onComplete?.Invoke(null);
                    return;
                }
                _presetFemalePrefab = result.Result.GetComponent<CharacterPresetEntity>();
                onComplete?.Invoke(_presetFemalePrefab);
            };
        }

        public void GetFemalePresetInstance(Action<CharacterPresetEntity> onComplete)
        {
            if (_presetFemaleInstance != null)
            {
                onComplete?.Invoke(_presetFemaleInstance);
                return;
            }

            try
            {
                // The instance is created inactive and stored, so it stays hidden until a caller
                // activates it; later calls return this same object.
                GetFemalePresetPrefab((CharacterPresetEntity prefab) =>
                {
                    _presetFemaleInstance = Instantiate(prefab);
                    _presetFemaleInstance.gameObject.SetActive(false);
                    onComplete?.Invoke(_presetFemaleInstance);
                });
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                onComplete?.Invoke(null);
            }
        }
    }
}
