/*
 * Shows one user's badge in a list row and ticks a toggle when that user holds player role 11. The
 * row keeps the user id so callers can read it back through IUserIdProvider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Attributes;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.App.Screens.Common.Utils;

namespace CyveVik.Activities.Modules.Presentations.Components.Items
{
    public class AskItem : MonoBehaviour, IUserIdProvider
    {
        [TabInspector("Gui")] [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private LoadingHelper _loadingHelper;
        [SerializeField] private Toggle _toggle;

        public int UserId { get; private set; }

        public void Set(int userId)
        {
            UserId = userId;

            // The badge is reset before it is set, so a pooled row reused for another user drops
            // the previous badge before the new one loads.
            BadgeUtil.Reset(_textName, null, _loadingHelper);
            BadgeUtil.Set(userId, _textName, null, false, _loadingHelper);

            _toggle.isOn = UsersModel.HasPlayerRole(userId, 11);
        }
    }
}
