/*
 * A static hand-off point for helmet video requests. It stores the latest URL and helmet
 * transform, then notifies listeners. The event starts with an empty handler, so Invoke has a
 * target even with no subscribers.
 */
using System;
using UnityEngine;

namespace CyveVik.Gamification.Modules.VideoHelmet.Model
{
    public static class VideoHelmetModel
    {
        public static event Action OnPlayWanted = () => { };
        public static string CurrentVideoUrl { get; private set; }
        public static Transform TransformCurrentHelmet  { get; private set; }

        public static void HandleWantPlay(string videoUrl, Transform transformHelmet)
        {
            CurrentVideoUrl = videoUrl;
            TransformCurrentHelmet = transformHelmet;
            OnPlayWanted.Invoke();
        }
    }
}
