/*
 * HUD subview that opens the video helmet's middle subview whenever a play request arrives while
 * it is enabled. Disabling it unsubscribes and closes that middle subview.
 */
using CyveVik.App.Screens.Common;
using CyveVik.Activities.Modules.VideoHelmet.Model;
using UnityEngine;

namespace CyveVik.Activities.Modules.VideoHelmet.Subviews
{
    public class VideoHelmetHudSubview: BaseHudSubview
    {
        [SerializeField] private GameObject _gameObjectMiddleSubview = default;

        #region State

        protected override void OnEnable()
        {
            base.OnEnable();

            VideoHelmetModel.OnPlayWanted += PlayWantedHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            VideoHelmetModel.OnPlayWanted -= PlayWantedHandler;

            _gameObjectMiddleSubview.SetActive(false);
        }

        #endregion

        #region Handling

        private void PlayWantedHandler()
        {
            _gameObjectMiddleSubview.SetActive(true);
        }

        #endregion
    }
}
