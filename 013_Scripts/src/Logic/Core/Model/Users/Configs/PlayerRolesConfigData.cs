/*
 * Config data listing which player role ids count as global voice and global network roles,
 * exposed through a ConfigDataHolder. UsersModel reads it in HasGlobalVoiceRole and
 * HasGlobalNetworkRole.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.ConfigLib.Model;
using PrinoNo.ConfigLib.Components;

namespace CyveVik.Core.Model.Users.Configs
{
    [Serializable]
    public class PlayerRolesConfigData
    {
        [PlayerRoleEnum]
        [SerializeField]
        public List<int> _globalVoiceRoleIds = new List<int>{9, 11};
        
        [PlayerRoleEnum]
        [SerializeField]
        public List<int> _globalNetworkRoleIds = new List<int>{9};
    }
    
    public class PlayerRolesConfigDataHolder : ConfigDataHolder<PlayerRolesConfigData>
    {
    }
}
