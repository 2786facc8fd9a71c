/*
 * Shows the chat channel list plus a separate search list, each with its own pool of ChannelItem
 * views placed under its own ScrollRect content. On enable it first reconciles the main list with
 * ChatService.GetVisibleChannels, dropping stale items and then adding missing ones, and it
 * listens to button, search and ChatService events only while enabled. A non-empty search string
 * swaps the main scroll view for the search one, filled from matching main items, and each
 * successful user search adds that user's private channel. Highlighting is recomputed over both
 * lists after changes, and picking an item selects its channel and hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Components;
using CyveVik.App.Screens.Game.Chat.Components;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data;
using PrinoNo.CoreLib.Patterns.Pool;
using Object = UnityEngine.Object;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
		public class ChannelsSubview : BasePopupSubview
		{
				/// <summary>
				/// The empty delegate default lets the button listener call Invoke even when
				/// nothing has subscribed.
				/// </summary>
				public event Action OnWantCreateChannelSubview = delegate {};

				[SerializeField] private ScrollRect _scrollRectItems;
				[SerializeField] private SearchPerformer _searchPerformer;
				[SerializeField] private Button _buttonHideSearch;
				[SerializeField] private Button _buttonCreateChannel;
				[SerializeField] private ChannelItem _channelItemPrefab;
				[SerializeField] private ScrollRect _scrollRectItemsSearch;

				/// <summary>
				/// Each list mirrors the items currently active from the pool declared beside it,
				/// so a removal has to both deactivate the item in the pool and drop it from the
				/// list, as RemoveChannelItem and PoolUtil.DeactivateAndClear do.
				/// </summary>
				private readonly Pool<ChannelItem> _channelItemsPool = new Pool<ChannelItem>();
				private readonly Pool<ChannelItem> _channelItemsSearchPool = new Pool<ChannelItem>();
				private readonly List<ChannelItem> _channelItems = new List<ChannelItem>();
				private readonly List<ChannelItem> _channelItemsSearch = new List<ChannelItem>();

				protected override void Awake()
				{
						base.Awake();

						// Pools must be initialised before AddItemsIfNotYet asks them for items;
						// the later UpdateItems in OnEnable then finds these items present and
						// does not add them twice.
						InitPools();
						AddItemsIfNotYet();
				}

				protected override void OnEnable()
				{
						base.OnEnable();

						// Refreshing before subscribing picks up channel changes made while
						// disabled, since no ChatService handlers run then.
						UpdateItems();
						AddHandlers();
				}

				protected override void OnDisable()
				{
						base.OnDisable();

						RemoveHandlers();
				}

				private void InitPools()
				{
						_channelItemsPool.Init(_channelItemPrefab, _scrollRectItems.content);
						_channelItemsSearchPool.Init(_channelItemPrefab, _scrollRectItemsSearch.content);
				}

				private void UpdateItems()
				{
						// Stale items go first so the highlight pass only covers the final set.
						RemoveNonExistentItems();
						AddItemsIfNotYet();
						UpdateSelectStates();
				}
				
				private void AddHandlers()
				{
						_buttonCreateChannel.onClick.AddListener(OnWantCreateChannelSubview.Invoke);
						_buttonHideSearch.onClick.AddListener(_searchPerformer.ResetSearch);
						
						_searchPerformer.OnSearchValueChanged += SearchValueChangedHandler;
						_searchPerformer.OnSearchSuccess += SearchSuccessHandler;
						
						ChatService.OnSelectedChannelChanged += UpdateSelectStates;
						ChatService.OnVisibleChannelAdded += HandleVisibleChannelAdded;
						ChatService.OnVisibleChannelRemoved += HandleVisibleChannelRemoved;
				}

				private void RemoveHandlers()
				{
						_buttonCreateChannel.onClick.RemoveListener(OnWantCreateChannelSubview.Invoke);
						_buttonHideSearch.onClick.RemoveListener(_searchPerformer.ResetSearch);
						
						_searchPerformer.OnSearchValueChanged -= SearchValueChangedHandler;
						_searchPerformer.OnSearchSuccess -= SearchSuccessHandler;
						
						ChatService.OnSelectedChannelChanged -= UpdateSelectStates;
						ChatService.OnVisibleChannelAdded -= HandleVisibleChannelAdded;
						ChatService.OnVisibleChannelRemoved -= HandleVisibleChannelRemoved;
				}

				private void SearchValueChangedHandler(string value)
				{
						// With a null value the null-conditional yields null, null > 0 is false,
						// so null and an empty string both hide the search view.
						if (value?.Length > 0)
						{
								ShowSearch();
								UpdateExistedSearchItems(value);
						}
						else
						{
								HideSearch();
						}
				}

				private void SearchSuccessHandler(int userId, long playerRolesMask)
				{
						AddItemToSearchListIfNotExistYet(userId);
						UpdateSelectStates();
				}

				private void ShowSearch()
				{
						ShowHideSearch(true);
				}

				private void HideSearch()
				{
						ShowHideSearch(false);
				}

				private void ShowHideSearch(bool toShow)
				{
						// Only one of the two scroll views is visible at a time, and the
						// hide-search button appears only with the search view.
						_scrollRectItems.gameObject.SetActive(!toShow);
						_scrollRectItemsSearch.gameObject.SetActive(toShow);
						_buttonHideSearch.gameObject.SetActive(toShow);
				}

				private void UpdateExistedSearchItems(string searchString)
				{
						// The search list is rebuilt from scratch on each change of text, so items
						// added earlier by SearchSuccessHandler are dropped as well.
						PoolUtil.DeactivateAndClear(_channelItemsSearch, _channelItemsSearchPool);
						AddExistedSearchItems(searchString);
						UpdateSelectStates();
				}

				private void AddExistedSearchItems(string searchString)
				{
						// Case-insensitive prefix match on VisibleName, e.g. "gen" matches
						// "General" but not "My general"; the search items reuse the same
						// VisibleChannelData objects as the main items.
						var channelDatas = _channelItems
								.FindAll(c => c.VisibleChannelData.VisibleName.StartsWith(
										searchString, StringComparison.OrdinalIgnoreCase))
								.ConvertAll(c => c.VisibleChannelData);
						channelDatas.ForEach(AddItemToSearchList);
				}

				private bool IsSearchItemNotExistFor(int userId)
				{
						// A user's item is found by ChannelName equal to the id as text, e.g.
						// userId 42 matches ChannelName "42".
						return !_channelItemsSearch.Exists(i => i.VisibleChannelData.ChannelName == userId.ToString());
				}

				private void RemoveNonExistentItems()
				{
						var channelDatas = ChatService.GetVisibleChannels();
						// Starts from a copy of every item and strikes out each whose ChannelName
						// is still visible; whatever is left is removed. This matches by name,
						// while IsItemExistFor compares the data objects with ==.
						var channelItemsToRemove = new List<ChannelItem>(_channelItems);

						foreach (var channelData in channelDatas)
						{
								channelItemsToRemove.RemoveAll(c => c.VisibleChannelData.ChannelName == channelData.ChannelName);
						}

						channelItemsToRemove.ForEach(RemoveChannelItem);
				}

				private void AddItemsIfNotYet()
				{
						var channelDatas = ChatService.GetVisibleChannels();
			
						foreach (var channelData in channelDatas)
						{
								if (!IsItemExistFor(channelData))
								{
										AddItemToMainList(channelData);
								}
						}
				}

				private void HandleVisibleChannelAdded(VisibleChannelData channelData)
				{
						// Unlike AddItemsIfNotYet, no existence check is made before adding.
						AddItemToMainList(channelData);
						UpdateSelectStates();
				}

				private void HandleVisibleChannelRemoved(VisibleChannelData channelData)
				{
						// An item is found only if its data compares equal with ==; with no match
						// the event is ignored.
						var channelItem = _channelItems.Find(c => c.VisibleChannelData == channelData);
						
						if (channelItem != null)
						{
								RemoveChannelItem(channelItem);
						}
				}

				private void RemoveChannelItem(ChannelItem item)
				{
						_channelItemsPool.Deactivate(item);
						_channelItems.Remove(item);
						UpdateSelectStates();
				}

				private void AddItemToMainList(VisibleChannelData channelData)
				{
						AddItem(channelData, _channelItems, _channelItemsPool);
				}

				private void AddItemToSearchListIfNotExistYet(int userId)
				{
						if (IsSearchItemNotExistFor(userId))
						{
								// Reached only when no search item has this user's id as its
								// ChannelName.
								var channelData = ChatService.GetVisibleChannelForPrivateWith(userId);
								AddItemToSearchList(channelData);
						}
				}

				private void AddItemToSearchList(VisibleChannelData channelData)
				{
						AddItem(channelData, _channelItemsSearch, _channelItemsSearchPool);
				}

				private void AddItem(VisibleChannelData channelData,
						ICollection<ChannelItem> channelItems, Pool<ChannelItem> channelItemsPool)
				{
						var item = channelItemsPool.CreateOrActivate();
						// Pooled items may keep an earlier sibling position, so moving each to
						// last keeps list order equal to insertion order.
						item.transform.SetAsLastSibling();
						item.Set(channelData, WantSelectHandler);
						channelItems.Add(item);
				}

				private void WantSelectHandler(ChannelItem item)
				{
						// A search result may point at a private channel that is not yet among the
						// visible ones, so it is added before being selected.
						ChatService.AddVisibleChannelForPrivateIfNotYet(item.VisibleChannelData);
						ChatService.SelectChannel(item.VisibleChannelData);
						Hide();
				}

				private void UpdateSelectStates()
				{
						UpdateSelectStates(_channelItems);
						UpdateSelectStates(_channelItemsSearch);
				}

				private bool IsItemExistFor(VisibleChannelData channelData)
				{
						return _channelItems.Exists(c => c.VisibleChannelData == channelData);
				}

				private static void UpdateSelectStates(List<ChannelItem> channelItems)
				{
						// The selected channel is read once per list; an item is highlighted
						// exactly when its data compares equal to it with ==.
						var selected = ChatService.GetSelectedChannel();
						channelItems.ForEach(i => i.SetSelectState(i.VisibleChannelData == selected));
				}
		}
}
