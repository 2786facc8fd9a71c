/*
 * A list entry for one player. Set stores the user id and role mask, writes out the role names
 * found in the mask, and fills the name, info and photo through BadgeUtil. A click on the entry's
 * button raises OnSelected with the stored id and mask.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    public class PlayerItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textPlayerName;
        [SerializeField] private TextMeshProUGUI _textInfo;
        [SerializeField] private TextMeshProUGUI _currentRoles;

        [SerializeField] private LoadingHelper _loadingHelper;

        [SerializeField] private Button _buttonToSelectPlayer;

        public int UserId { get; private set; }

        public long PlayerRolesMask{ get; private set; }

        public event Action<int, long> OnSelected = (userId, roleMask) => { };

        public void Set(int userId, long playerRolesMask)
        {
            UserId          = userId;
            PlayerRolesMask = playerRolesMask;
            ShowCurrentRoles();
            BadgeUtil.Set(userId, _textPlayerName, _textInfo, false, _loadingHelper);
        }

        private void Awake()
        {
            // The lambda reads UserId and PlayerRolesMask at click time, so later Set calls take
            // effect without adding the listener again.
            _buttonToSelectPlayer.onClick.AddListener(() => { OnSelected(UserId, PlayerRolesMask); });
        }

        private void ShowCurrentRoles()
        {
            StringBuilder currentRoles = new StringBuilder("Roles: ");
            bool hasRoles = false;
            // Index 0 is skipped. For example, a mask containing indices 1 and 3 yields "Roles:
            // <name 1>; <name 3>; ".
            for (int i = 1; i < EnumModel.GetEnumCount<PlayerRoleEnumAttribute>(); i++)
            {
                if (BitMaskUtil.Contains(PlayerRolesMask, i))
                {
                    currentRoles.Append(EnumModel.GetEnumName<PlayerRoleEnumAttribute>(i) + "; ");
                    hasRoles = true;
                }
            }

            string currentRolesString = currentRoles.ToString();
            if (!hasRoles)
            {
                // When no role is found, the text reads "Roles: -".
                currentRolesString += '-';
            }

            _currentRoles.text = currentRolesString;
        }
    }
}
