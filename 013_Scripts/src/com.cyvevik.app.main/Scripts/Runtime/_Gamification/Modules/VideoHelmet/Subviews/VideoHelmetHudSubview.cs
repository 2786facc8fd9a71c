/*
 * A HUD subview that activates the middle video subview whenever a helmet asks to play, and
 * listens for that only while enabled.
 */
using UnityEngine;
using CyveVik.App.Screens.Common;
using CyveVik.Gamification.Modules.VideoHelmet.Model;

namespace CyveVik.Gamification.Modules.VideoHelmet.Subviews
{
    public class VideoHelmetHudSubview : BaseHudSubview
    {
        [SerializeField] private GameObject _gameObjectMiddleSubview;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            VideoHelmetModel.OnPlayWanted += PlayWantedHandler;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            VideoHelmetModel.OnPlayWanted -= PlayWantedHandler;
            // Disabling the HUD also deactivates any video subview it opened.
            _gameObjectMiddleSubview.SetActive(false);
        }
        
        private void PlayWantedHandler()
        {
            _gameObjectMiddleSubview.SetActive(true);
        }
    }
}
