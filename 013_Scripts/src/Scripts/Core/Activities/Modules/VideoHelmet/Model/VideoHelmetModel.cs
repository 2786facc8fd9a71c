/*
 * Static handoff between helmet entities and the HUD. HandleWantPlay stores the video address and
 * helmet transform first, then raises OnPlayWanted, so handlers read the new values. Each call
 * overwrites the previous one.
 */
using System;
using UnityEngine;

namespace CyveVik.Activities.Modules.VideoHelmet.Model
{
    public static class VideoHelmetModel
    {
        #region Properties

        public static string CurrentVideoUrl { get; private set; }
        public static Transform TransformCurrentHelmet { get; private set; }

        #endregion

        #region Events

        public static event Action OnPlayWanted = () => { };

        #endregion

        #region Public methods

        public static void HandleWantPlay(string videoUrl, Transform transformHelmet)
        {
            CurrentVideoUrl = videoUrl;
            TransformCurrentHelmet = transformHelmet;

            OnPlayWanted();
        }

        #endregion
    }
}
