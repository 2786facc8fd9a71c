/*
 * Shows a photo texture for an id, taking it from LoadingsModule when it is held there and
 * otherwise queuing a load from the URL. It checks on Set and on OnEnable. While enabled, it
 * listens to OnLoadedOrClean to show the texture once it arrives, or to hide the photo once it is
 * gone.
 */
using UnityEngine;
using PrinoNo.UILib.Components.Fitting;

namespace CyveVik.Core.Modules.Loadings.Components
{
    public class LoadingHelper : MonoBehaviour
    {
        [SerializeField] private GameObject _gameObjectPhoto;
        [SerializeField] private RawImageFitter _rawImageFitterPhoto;
        
        [SerializeField] private string _idToLoad;
        [SerializeField] private string _urlToLoad;
        
        public string UrlToLoad => _urlToLoad;

        public void Set(string idToLoad, string urlToLoad)
        {
            _idToLoad = idToLoad;
            _urlToLoad = urlToLoad;
            TrySetOrLoadIfNeed();
        }
        
        public void ResetUrlToLoad()
        {
            _urlToLoad = string.Empty;
        }

        public void HidePhoto()
        {
            _gameObjectPhoto.SetActive(false);
        }
        
        #region Routine

        private void OnEnable()
        {
            LoadingsModule.OnLoadedOrClean += LoadedOrCleanHandler;
            TrySetOrLoadIfNeed();
        }
        
        private void OnDisable()
        {
            LoadingsModule.OnLoadedOrClean -= LoadedOrCleanHandler;
        }
        
        private void TrySetOrLoadIfNeed()
        {
            if (string.IsNullOrEmpty(_idToLoad))
                return;

            // An active photo object counts as already showing, so nothing is fetched in that
            // state, even after Set supplies a new id.
            if (_gameObjectPhoto.activeSelf)
                return;

            if (TrySetTexture())
                return;
            
            if (string.IsNullOrEmpty(_urlToLoad))
                return;
            
            LoadingsModule.AddToLoad(_idToLoad, _urlToLoad);
        }

        private void LoadedOrCleanHandler()
        {
            // The URL is required as well, so after ResetUrlToLoad this handler ignores every load
            // or clean event.
            if (string.IsNullOrEmpty(_idToLoad) || string.IsNullOrEmpty(_urlToLoad))
                return;
            
            if (_gameObjectPhoto.activeSelf)
            {
                // The module no longer holds a texture for this id, so the photo is hidden;
                // showing a new texture waits for a later event.
                if (LoadingsModule.GetBy(_idToLoad) == null)
                    HidePhoto();
                
                return;
            }

            TrySetTexture();
        }

        private bool TrySetTexture()
        {
            var texture2D = LoadingsModule.GetBy(_idToLoad);
            if (texture2D == null)
                return false;
            
            _gameObjectPhoto.SetActive(true);
            _rawImageFitterPhoto.SetTexture(texture2D);
            
            return true;
        }

        #endregion
    }
}
