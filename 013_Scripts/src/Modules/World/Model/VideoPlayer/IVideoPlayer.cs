using System;
using UnityEngine;

namespace CyveVik.App.Modules.World.Model.VideoPlayer
{
    /// <summary>
    /// A player of a video stream's url onto the stream's materials
    /// </summary>
    public interface IVideoPlayer
    {
        event Action OnVideoStarted;

        float CurrentVideoDuration { get; }

        void Play(string url, bool loop);
        void Pause();
        void Stop();
        void SetTimeMs(float time);
        void SetVolume(float volume);
        void ApplyToMaterial(Material material);
    }
}
