using System;
using UnityEngine;

namespace CyveVik.Core.Services.Chat.Model.Data
{
    /// <summary>
    /// What a scene gives of a predefined visible channel: the name shown and the avatar's address
    /// </summary>
    [Serializable]
    public class MetaVisibleChannelData
    {
        [SerializeField] private string _visibleName;
        [SerializeField] private string _avatarAddress;

        public string VisibleName => _visibleName;
        public string AvatarAddress => _avatarAddress;
    }
}
