/*
 * Shows one toggle per player role for a chosen user. Turning a toggle on or off changes that
 * user's role bit mask, sends the new mask to the user as a hidden private chat command and raises
 * OnPlayerItemUpdated. Awake builds the toggles once, and Show records the user and mask that
 * RoleToggledHandler then uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    /// <summary>
    /// The player roles of the user chosen in the players' list, to toggle
    /// </summary>
    public class SelectedUserRolesList : MonoBehaviour
    {
        public event Action<int, long> OnPlayerItemUpdated = (userId, roleMask) => { };

        [SerializeField] private Toggle _toggleRolePrefab;
        [SerializeField] private Transform _transformTogglesContainer;

        private readonly List<Toggle> _toggles = new List<Toggle>();

        private int _userId;
        private long _roleMask;

        public void Show(int userId, long roleMask)
        {
            gameObject.SetActive(true);

            _userId = userId;
            // Stored before the toggles are set, because each isOn change runs RoleToggledHandler,
            // which compares with this mask and sends only when they differ.
            _roleMask = roleMask;

            for (var roleId = 1; roleId <= _toggles.Count; roleId++)
            {
                _toggles[roleId - 1].isOn = BitMaskUtil.Contains(roleMask, roleId);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            var rolesCount = EnumModel.GetEnumCount<PlayerRoleEnumAttribute>();

            // Starts at 1, so the enum's first entry (id 0) gets no toggle; with 5 roles, ids 1 to
            // 4 get toggles at indices 0 to 3.
            for (var i = 1; i < rolesCount; i++)
            {
                // Copied on each pass because the for variable is shared, so each listener
                // captures its own role id.
                var roleId = i;
                var toggle = Instantiate(_toggleRolePrefab, _transformTogglesContainer);
                toggle.name = EnumModel.GetEnumName<PlayerRoleEnumAttribute>(roleId);
                toggle.onValueChanged.AddListener(value => RoleToggledHandler(roleId, value));
                _toggles.Add(toggle);
            }
        }

        private void RoleToggledHandler(int roleId, bool value)
        {
            var newRoleMask = value ? BitMaskUtil.Add(_roleMask, roleId) : BitMaskUtil.Remove(_roleMask, roleId);

            if (newRoleMask != _roleMask)
            {
                _roleMask = newRoleMask;

                var command = new PlayerRoleCommandData
                {
                    UserId = _userId,
                    PlayerRolesMask = newRoleMask
                };
                ChatService.SendHiddenPrivate(_userId, command, true, true);

                OnPlayerItemUpdated.Invoke(_userId, newRoleMask);
            }
        }
    }
}
