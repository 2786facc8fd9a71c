/*
 * A toggle item that knows which user it belongs to, resolving an id provider by the chosen mode
 * on each enable.
 */
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Model.Users.Utils;
using UnityEngine;

namespace CyveVik.Core.Components.Items
{
    public abstract class BasePlayerToggleItem : BaseToggleItem
    {
        [SerializeField] private UserIdProviderMode _userIdProviderMode = UserIdProviderMode.UseProviderInParent;
        private IUserIdProvider _userIdProvider;

        protected override void OnEnable()
        {
            // Resolved before base.OnEnable adds the value listener, so HandleValueChanged can
            // rely on GetUserId.
            _userIdProvider = UserIdProviderUtil.InitUserIdProviderFor(gameObject, _userIdProviderMode);
            base.OnEnable();
        }

        protected int GetUserId()
        {
            return _userIdProvider.UserId;
        }
    }
}
