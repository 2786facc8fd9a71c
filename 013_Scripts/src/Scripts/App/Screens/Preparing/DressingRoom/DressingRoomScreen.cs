/*
 * Avatar picker of the preparing flow. Avatars from ContentService are filtered by category toggle
 * and by the current player's role, then shown as pooled AvatarItem tiles. The user browses them
 * with single-step and page-scroll buttons. The selection starts from the index saved in
 * PlayerPrefs; Next saves the chosen index, records it in UsersModel and finishes the preparing
 * app. _selectedAvatar is the state the handlers read and update, and tiles report selection back
 * through ItemSelectedHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Apps;
using CyveVik.App.Apps.Preparing;
using CyveVik.App.Screens.Preparing.DressingRoom.Components;
using CyveVik.App.Services.Content;
using CyveVik.App.Services.Content.Model.Data;
using CyveVik.Core.Model.Users;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Preparing.DressingRoom
{
    public class DressingRoomScreen : BasePreparingScreen
    {
        private const string PlayerAvatarIndexPrefName = "PlayerAvatarIndex";

        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonLeft;
        [SerializeField] private Button _buttonRight;
        [SerializeField] private Button _buttonDoubleLeft;
        [SerializeField] private Button _buttonDoubleRight;
        [SerializeField] private Image _imageChoiceBig;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private AvatarItem _avatarItemPrefab;
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private List<Toggle> _togglesCategories;
        private static CharacterAssetsObject CharacterAssets => ContentService.CharacterAssetsObject;
        /// <summary>
        /// The pool reuses tiles across category changes. _avatarItems holds only the tiles
        /// currently shown, in display order.
        /// </summary>
        private readonly Pool<AvatarItem> _avatarItemsPool = new Pool<AvatarItem>();
        private readonly List<AvatarItem> _avatarItems = new List<AvatarItem>();
        private CharacterAssetsObject.Item _selectedAvatar;
        protected override void Awake()
        {
            base.Awake();

            // Order matters here. The pool must exist before SelectCurrentAvatar builds tiles.
            // Handlers are attached last, so setting the category toggles during setup does not
            // also run ToggleValueChangedHandler.
            InitPool();
            InitSelectedAvatar();
            SelectCurrentAvatar();
            InitHandlers();
        }

        private void InitPool()
        {
            _avatarItemsPool.Init(_avatarItemPrefab, _transformItemsContainer);
        }

        private void InitSelectedAvatar()
        {
            var avatarIndex = PlayerPrefs.GetInt(PlayerAvatarIndexPrefName, 0);
            // Clamping handles a saved index beyond the current list; for example, a saved 7 with
            // five items becomes 4.
            avatarIndex = Mathf.Clamp(avatarIndex, 0, CharacterAssets._items.Count - 1);
            _selectedAvatar = CharacterAssets._items[avatarIndex];
            if(!HasRequiredPlayerRoleFor(_selectedAvatar))
            {
                // Falls back to the first item, in list order, that the current player's role
                // allows.
                _selectedAvatar = CharacterAssets._items.Find(HasRequiredPlayerRoleFor);
            }
        }

        private void SelectCurrentAvatar()
        {
            for(var i = 0; i < _togglesCategories.Count; i++)
            {
                // Only the toggle whose list index equals the avatar's category is turned on, so
                // toggle order must match the category numbers.
                _togglesCategories[i].isOn = i == _selectedAvatar._category;
            }

            ChangeCategory(_selectedAvatar._category);
        }

        private void InitHandlers()
        {
            _buttonNext.onClick.AddListener(GoNextHandler);
            _buttonLeft.onClick.AddListener(LeftClickHandler);
            _buttonRight.onClick.AddListener(RightClickHandler);
            _buttonDoubleLeft.onClick.AddListener(DoubleLeftClickHandler);
            _buttonDoubleRight.onClick.AddListener(DoubleRightClickHandler);

            _togglesCategories.ForEach(t => t.onValueChanged.AddListener(ToggleValueChangedHandler));
            _scrollRect.onValueChanged.AddListener(ScrollValueHandler);
        }

        private void ToggleValueChangedHandler(bool value)
        {
            if(value)
            {
                // Only the toggle that turns on acts, so switching categories rebuilds the tiles
                // once. The event carries only a bool, so the category is found as the index of
                // the first toggle that is on.
                var category = _togglesCategories.FindIndex(t => t.isOn);
                ChangeCategory(category);
            }
        }

        private void ChangeCategory(int category)
        {
            var items = CharacterAssets._items.FindAll(i => i._category == category && HasRequiredPlayerRoleFor(i));
            
            UpdateSelectedAvatarIfNeed(category, items);
            RecreateItems(items);
        }

        private void UpdateSelectedAvatarIfNeed(int category, IReadOnlyList<CharacterAssetsObject.Item> items)
        {
            // The current avatar is kept when it already belongs to this category. Otherwise the
            // first allowed item becomes selected. An empty category keeps the old selection.
            if(_selectedAvatar._category != category && items.Count > 0)
            {
                _selectedAvatar = items[0];
            }
        }

        private void RecreateItems(List<CharacterAssetsObject.Item> items)
        {
            PoolUtil.DeactivateAndClear(_avatarItems, _avatarItemsPool);
            items.ForEach(AddItem);

            UpdateItemsSelectedStates();
            // Called directly because a toggle listener fires only on a change, and no tile may
            // match (for example, an empty category). This keeps the arrow buttons current.
            ItemSelectedHandler(_selectedAvatar);
        }

        private void UpdateItemsSelectedStates()
        {
            _avatarItems.ForEach(i => i.SetSelected(i.Avatar == _selectedAvatar));
        }

        private void AddItem(CharacterAssetsObject.Item avatar)
        {
            var item = _avatarItemsPool.CreateOrActivate();
            item.Set(avatar, _imageChoiceBig, ItemSelectedHandler);
            // A reused tile is moved to the end so that display order follows the items list.
            item.transform.SetAsLastSibling();
            _avatarItems.Add(item);
        }

        private void ItemSelectedHandler(CharacterAssetsObject.Item avatar)
        {
            _selectedAvatar = avatar;
            var index = GetSelectedIndex();

            // The arrows hide at the ends: with 5 tiles, index 0 hides Left and index 4 hides
            // Right.
            _buttonLeft.gameObject.ChangeStateIfNeed(index > 0);
            _buttonRight.gameObject.ChangeStateIfNeed(index < _avatarItems.Count - 1);
        }

        private void GoNextHandler()
        {
            // This stores the index in the full item list, not in the filtered tiles, because
            // InitSelectedAvatar reads it back against the full list.
            var selectedAvatarIndex = CharacterAssets._items.FindIndex(i => i == _selectedAvatar);
            PlayerPrefs.SetInt(PlayerAvatarIndexPrefName, selectedAvatarIndex);
            PlayerPrefs.Save();
            
            UsersModel.PrepareCurrent(selectedAvatarIndex);
            
            BaseRelaunchApp<PreparingApp>.FinishApp(false);
        }

        private void LeftClickHandler()
        {
            SelectNextOrPrev(false);
        }

        private void RightClickHandler()
        {
            SelectNextOrPrev(true);
        }

        private void SelectNextOrPrev(bool wantNext)
        {
            var index = GetSelectedIndex() + (wantNext ? 1 : -1);
            var maxIndex = _avatarItems.Count - 1;
            index = Mathf.Clamp(index, 0, maxIndex);
            // Turning the tile on fires its toggle listener, which updates _selectedAvatar and the
            // arrows through ItemSelectedHandler.
            _avatarItems[index].SetSelected(true);
            // Scroll position follows the tile's place in the list: index 2 of 5 tiles (maxIndex
            // 4) gives x = 0.5.
            _scrollRect.normalizedPosition = index * 1f / maxIndex * Vector2.right;
        }

        private int GetSelectedIndex()
        {
            return _avatarItems.FindIndex(i => i.Avatar == _selectedAvatar);
        }

        private void DoubleLeftClickHandler()
        {
            MoveScrollNextOrPrev(false);
        }

        private void DoubleRightClickHandler()
        {
            MoveScrollNextOrPrev(true);
        }

        private void ScrollValueHandler(Vector2 value)
        {
            // The page buttons hide within 0.1 of either scroll edge.
            _buttonDoubleLeft.gameObject.ChangeStateIfNeed(value.x > 0.1f);
            _buttonDoubleRight.gameObject.ChangeStateIfNeed(value.x < 0.9f);
        }

        private void MoveScrollNextOrPrev(bool wantNext)
        {
            var viewPortWidth = _scrollRect.viewport.rect.width;
            var contentWidth = _scrollRect.content.rect.width;
            var scrollRectWidth = contentWidth - viewPortWidth;
            
            // When the content fits inside the viewport there is nothing to scroll, and the
            // division below would be by zero or by a negative width.
            if(scrollRectWidth > 0)
            {
                // Each page step moves 80% of the viewport width in normalized units: a viewport
                // of 500 and content of 1500 give 400 / 1000 = 0.4.
                var normalizedWidth = viewPortWidth * 0.8f / scrollRectWidth;
                var normalizedX = Mathf.Clamp01(_scrollRect.normalizedPosition.x + (wantNext ? normalizedWidth : -normalizedWidth));
                _scrollRect.normalizedPosition = Vector2.right * normalizedX;
            }
        }

        private static bool HasRequiredPlayerRoleFor(CharacterAssetsObject.Item item)
        {
            // The same role check filters the tiles and validates the saved avatar.
            return UsersModel.HasCurrentPlayerRole(item._requiredPlayerRoleId);
        }
    }
}
