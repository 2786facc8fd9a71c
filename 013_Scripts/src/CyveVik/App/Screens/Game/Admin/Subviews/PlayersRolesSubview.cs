/*
 * Lists the players returned by a search as pooled rows and lets an admin open one player's role
 * editor. The search performer drives the list: each change of the search text clears the rows,
 * and each successful result adds one row. The find-by-role button resets the search, clears the
 * rows and requests players having the role picked in a dropdown filled from the role enum.
 * Selecting a row opens the selected-user roles list, and when that list reports an update, the
 * matching row is refreshed in place.
 */
using System.Collections.Generic;
using CyveVik.App.Screens.Common.Components;
using CyveVik.App.Screens.Game.Admin.Components;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.EnumLib.Model;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Subviews
{
    public class PlayersRolesSubview : BaseAdminSubview
    {
        [SerializeField] private SearchPerformer _searchPerformer = default;
        [SerializeField] private Transform _transformItemsContainer = default;
        [SerializeField] private Button _buttonFindByRole = default;
        [SerializeField] private PlayerItem _playerItemPrefab = default;
        [SerializeField] private SelectedUserRolesList _selectedUserRolesList = default;
        [SerializeField] private TMPro.TMP_Dropdown _rolesToFind = default;

        /// <summary>
        /// The pool reuses PlayerItem instances, and _playerItems records which ones are currently
        /// active so DeactivateItems can hand exactly those back to the pool.
        /// </summary>
        private readonly Pool<PlayerItem> _playerItemsPool = new Pool<PlayerItem>();
        private readonly List<PlayerItem> _playerItems = new List<PlayerItem>();

        public override void Show()
        {
            base.Show();
            // The roles list is hidden on every show, so a player selected during an earlier visit
            // is not still open.
            _selectedUserRolesList.Hide();
        }

        protected override void Awake()
        {
            base.Awake();
            // The pool has to be initialized here, before any search handler is subscribed,
            // because AddItem takes every row from it.
            _playerItemsPool.Init(_playerItemPrefab, _transformItemsContainer);

            _searchPerformer.OnSearchValueChanged += SearchValueChangedHandler;
            _searchPerformer.OnSearchSuccess += SearchSuccessHandler;
            _buttonFindByRole.onClick.AddListener(FindByRoleHandler);
            InitializeRolesToFindDropdown();
            _selectedUserRolesList.OnPlayerItemUpdated += OnPlayerItemUpdated;
        }

        private void SearchValueChangedHandler(string value)
        {
            DeactivateItems();
        }

        private void SearchSuccessHandler(int userId, long playerRolesMask)
        {
            AddItem(userId, playerRolesMask);
        }

        private void DeactivateItems()
        {
            PoolUtil.DeactivateAndClear(_playerItems, _playerItemsPool);
        }

        private void AddItem(int userId, long playerRolesMask)
        {
            var poolItem = _playerItemsPool.CreateOrActivate();
            // A reused item keeps its old sibling position, so moving it to the end keeps rows in
            // the order results arrived.
            poolItem.transform.SetAsLastSibling();
            poolItem.Set(userId, playerRolesMask);
            // Removing first keeps a recycled item from carrying the handler twice, which would
            // open the roles list twice per click.
            poolItem.OnSelected -= OnPlayerItemSelected;
            poolItem.OnSelected += OnPlayerItemSelected;
            _playerItems.Add(poolItem);
        }

        private void FindByRoleHandler()
        {
            _searchPerformer.ResetSearch();
            DeactivateItems();
            // The dropdown index is sent as the role, which matches the enum index only if the
            // dropdown had no options before InitializeRolesToFindDropdown appended the names in
            // index order from 0.
            _searchPerformer.RequestByChat(GetCurrentSelectedRole());
        }

        private void InitializeRolesToFindDropdown()
        {
            var names = new List<string>();
            var rolesCount = EnumModel.GetEnumCount<PlayerRoleEnumAttribute>();

            for (var i = 0; i < rolesCount; i++)
            {
                names.Add(EnumModel.GetEnumName<PlayerRoleEnumAttribute>(i));
            }

            _rolesToFind.AddOptions(names);
        }

        private int GetCurrentSelectedRole()
        {
            return _rolesToFind.value;
        }

        private void OnPlayerItemSelected(int userId, long roleMask)
        {
            _selectedUserRolesList.Show(userId, roleMask);
        }

        private void OnPlayerItemUpdated(int userId, long roleMask)
        {
            // Find returns null when the updated user has no row, for example after a new search
            // cleared the list, and then nothing is changed.
            var item = _playerItems.Find(i => i.UserId == userId);

            if (item != null)
            {
                item.Set(userId, roleMask);
            }
        }
    }
}
