using UnityEngine;
using CyveVik.App.Modules.World.Model.EnumAttributes;
using CyveVik.App.Modules.World.Model.VideoPlayer;
using PrinoNo.CoreLib.Patterns.Listing;

namespace CyveVik.App.Modules.World.Components
{
    /// <summary>
    /// A screen of the world that plays the video stream of its id through an IVideoPlayer
    /// </summary>
    public class VideoStreamPerformer : ListedMonoBehaviour<VideoStreamPerformer>
    {
        [VideoStreamEnum]
        [SerializeField] private int _videoId;
        [SerializeField] private Material _materialUnlitShared;
        [SerializeField] private Material _materialChromakeyShared;

        private IVideoPlayer _videoPlayer;

        public void Disable()
        {
            // FILL: stop the stream (IVideoPlayer.Stop, VideoStreamsModel.HandleVideoStopOrPause) and hide the screen
        }

        public void UpdateEnablingStateByRoom()
        {
            // FILL: play the stream of _videoId (WorldModule.VideoStreams; the alternative url when
            // VideoStreamsModel.UseAlternative) through VideoPlayerFactory.GetVideoPlayer while my character is in the
            // screen's room, at WorldModule.VideoStreamsVolume (VideoStreamsModel.HandleVideoStart); stop it otherwise
        }
    }
}
