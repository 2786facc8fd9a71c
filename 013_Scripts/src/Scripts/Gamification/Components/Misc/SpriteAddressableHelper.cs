/*
 * Loads a sprite through Addressables into an Image while enabled and releases it on disable.
 * Until the load finishes, the image is shown as fully transparent, and then its original color is
 * restored.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace CyveVik.Gamification.Components.Misc
{
    public class SpriteAddressableHelper : MonoBehaviour
    {
        [SerializeField]
        private Image _image;
        [SerializeField]
        private AssetReference _assetReference;

        /// <summary>
        /// True only while a loaded sprite is assigned; it decides whether enable starts a load and
        /// whether disable has anything to release.
        /// </summary>
        private bool _isLoaded;

        private Color _startColor;

        private void Awake()
        {
            // The color is captured before any transparency is applied, so it can be restored
            // after loading.
            _startColor = _image.color;
        }

        private void OnEnable()
        {
            if (_isLoaded) return;
            _image.color = Color.clear;
            _assetReference.LoadAssetAsync<Sprite>().Completed += LoadCompleteHandler;
        }

        private void OnDisable()
        {
            // A load still in flight is not released here; the completion handler takes care of
            // it.
            if (!_isLoaded) return;
            _isLoaded = false;
            _image.sprite = null;
            _assetReference.ReleaseAsset();
            Resources.UnloadUnusedAssets();
        }

        private void LoadCompleteHandler(AsyncOperationHandle<Sprite> handler)
        {
            // If the component was disabled before the load finished, the asset is released
            // instead of being shown.
            if (enabled)
            {
                _isLoaded = true;
                _image.sprite = handler.Result;
                _image.color = _startColor;
            }
            else
            {
                _assetReference.ReleaseAsset();
            }
        }
    }
}
