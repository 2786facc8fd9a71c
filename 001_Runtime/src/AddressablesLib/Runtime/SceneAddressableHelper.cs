/*
 * On Start, loads the addressable scene by its runtime key in the configured mode, activating it
 * on load with priority 100.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace PrinoNo.AddressablesLib.Components
{
    public class SceneAddressableHelper : MonoBehaviour
    {
        [SerializeField]
        private AssetReference _sceneReference;
        [SerializeField]
        private LoadSceneMode _loadSceneMode;

        void Start()
        {
            Addressables.LoadSceneAsync(_sceneReference.RuntimeKey, _loadSceneMode, true, 100);
        }
    }
}
