/*
 * Returns a new AvProVideoPlayer on each call, each with its own MediaPlayer but writing into the
 * given materials.
 */
using UnityEngine;

namespace CyveVik.App.Modules.World.Model.VideoPlayer
{
    public static class VideoPlayerFactory
    {
        public static IVideoPlayer GetVideoPlayer(Transform holder, Material materialUnlitShared, Material materialChromakeyShared)
        {
            return new AvProVideoPlayer(holder, materialUnlitShared, materialChromakeyShared);
        }
    }
}
