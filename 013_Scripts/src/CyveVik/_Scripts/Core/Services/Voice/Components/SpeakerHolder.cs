/*
 * Exposes a serialized Photon Speaker's remote user id, or an empty string when it has no actor,
 * and whether it is playing.
 */
using Photon.Voice.Unity;
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Listing;

namespace CyveVik.Core.Services.Voice.Components
{
    public class SpeakerHolder : ListedMonoBehaviour<SpeakerHolder>
    {
        [SerializeField] private Speaker _speaker;
        
        public string UserId => _speaker.Actor == null ? string.Empty : _speaker.Actor.UserId;
        public bool IsPlaying => _speaker.IsPlaying;
    }
}
