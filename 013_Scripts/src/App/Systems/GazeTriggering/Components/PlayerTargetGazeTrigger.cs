/*
 * Target trigger that also reports the user id of the player it belongs to, read from a user id
 * provider resolved by the inspector mode.
 */
using UnityEngine;
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Model.Users.Utils;

namespace CyveVik.App.Systems.GazeTriggering.Components
{
    public class PlayerTargetGazeTrigger : TargetGazeTrigger
    {
        [SerializeField] private UserIdProviderMode _userIdProviderMode = UserIdProviderMode.UseProviderInParent;
        
        private IUserIdProvider _userIdProvider;
        
        public int GetUserId()
        {
            // Needs OnEnable to have resolved the provider first.
            return _userIdProvider.UserId;
        }
        
        protected void OnEnable()
        {
            // The provider is looked up again on every enable.
            InitPlayerProvider();
        }
        
        private void InitPlayerProvider()
        {
            _userIdProvider = UserIdProviderUtil.InitUserIdProviderFor(gameObject, _userIdProviderMode);
        }
        
    }
}
