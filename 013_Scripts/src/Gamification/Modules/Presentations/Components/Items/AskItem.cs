/*
 * One row of the ask list. Set stores the user id, fills the name badge for that user and sets the
 * toggle from whether the user holds role ToggledPresentationRoleId.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Model.Common.Interfaces;
using CyveVik.Core.Model.Models.Users;

namespace CyveVik.Gamification.Modules.Presentations.Components.Items
{
    public class AskItem : MonoBehaviour, IUserIdProvider
    {
        private const int ToggledPresentationRoleId = 11;

        [SerializeField] private TextMeshProUGUI _textName = default;
        [SerializeField] private LoadingHelper _loadingHelper = default;
        [SerializeField] private Toggle _toggle = default;

        public int UserId { get; private set; }

        public void Set(int userId)
        {
            UserId = userId;
            // Reset runs before Set so that a pooled row reused for another user drops the
            // previous user's badge.
            BadgeUtil.Reset(_textName, null, _loadingHelper);
            BadgeUtil.Set(userId, _textName, null, false, _loadingHelper);
            _toggle.isOn = UsersModel.HasPlayerRole(userId, ToggledPresentationRoleId);
        }
    }
}
