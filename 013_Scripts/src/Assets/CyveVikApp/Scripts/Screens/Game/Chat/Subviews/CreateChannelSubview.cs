/*
 * Builds a custom chat channel from a typed name and a chosen set of users. On each enable the
 * name, the search and the user list are reset, and the list restarts with the current user's own
 * item; each successful user search appends an item for that user unless one with the same id is
 * already listed. Any change of search text drops every item not marked selected, so only picked
 * users carry over between searches. Next validates the name, creates the channel from the
 * selected users' ids and hides. Handlers are attached once in Awake and never removed.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Components;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Game.Chat.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using PrinoNo.CoreLib.Patterns.Pool;
using Object = UnityEngine.Object;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
		public class CreateChannelSubview : BasePopupSubview
		{
				[SerializeField] private ScrollRect _scrollRectItems;
				[SerializeField] private SearchPerformer _searchPerformer;
				[SerializeField] private Button _buttonBack;
				[SerializeField] private Button _buttonNext;
				[SerializeField] private TMP_InputField _inputFieldChannelName;
				[SerializeField] private UserItem _userItemPrefab;

				private readonly Pool<UserItem> _userItemsPool = new Pool<UserItem>();
				private readonly List<UserItem> _userItems = new List<UserItem>();

				protected override void Awake()
				{
						base.Awake();
						
						_userItemsPool.Init(_userItemPrefab, _scrollRectItems.content);

						_buttonBack.onClick.AddListener(Hide);
						_buttonNext.onClick.AddListener(NextClickHandler);
						
						_searchPerformer.OnSearchValueChanged += SearchValueChangedHandler;
						_searchPerformer.OnSearchSuccess += SearchSuccessHandler;
				}

				protected override void OnEnable()
				{
						base.OnEnable();

						// Clearing the name and search before rebuilding the list means each
						// opening starts from an empty form.
						_inputFieldChannelName.text = string.Empty;
						_searchPerformer.ResetSearch();
						ResetItems();
				}

				private void SearchValueChangedHandler(string value)
				{
						DeactivateUnselected();
				}

				private void SearchSuccessHandler(int userId, long playerRolesMask)
				{
						AddItemIfNotExistYet(userId);
				}

				private void ResetItems()
				{
						PoolUtil.DeactivateAndClear(_userItems, _userItemsPool);
						// The own item is added with isOwn true, which UserItem receives through
						// Set.
						AddItem(UsersModel.CurrentUserId, true);
				}

				private void DeactivateUnselected()
				{
						// Collecting the items first keeps _userItems unchanged while it is
						// searched; each one is then deactivated in the pool and removed from the
						// list.
						var itemsToRemove = _userItems.FindAll(u => !u.IsSelected);
						itemsToRemove.ForEach(_userItemsPool.Deactivate);
						itemsToRemove.ForEach(u => _userItems.Remove(u));
				}

				private bool IsItemNotExistFor(int userId)
				{
						return !_userItems.Exists(i => i.UserId == userId);
				}

				private void AddItemIfNotExistYet(int userId)
				{
						if (IsItemNotExistFor(userId))
						{
								AddItem(userId, false);
						}
				}

				private void AddItem(int userId, bool isOwn)
				{
						var item = _userItemsPool.CreateOrActivate();
						item.transform.SetAsLastSibling();
						item.Set(userId, isOwn);
						_userItems.Add(item);
				}

				private void NextClickHandler()
				{
						// If the name fails validation nothing else happens and the popup stays
						// open.
						if (ScreensUtil.ValidateChatName(_inputFieldChannelName))
						{
								var channelName = _inputFieldChannelName.text;
								// Only items marked selected contribute ids; the own item counts
								// only if UserItem reports it as selected.
								var userIds = _userItems
										.FindAll(u => u.IsSelected)
										.ConvertAll(u => u.UserId);

								// The current user's id is passed on its own, apart from the array
								// of selected ids.
								ChatService.CreateCustomVisibleChannel(channelName, string.Empty, 
										UsersModel.CurrentUserId, userIds.ToArray());

								Hide();
						}
				}
		}
}
