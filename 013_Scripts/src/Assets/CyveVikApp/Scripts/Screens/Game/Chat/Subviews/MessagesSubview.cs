/*
 * Displays the messages of the channel ChatService marks as selected, using a pool of MessageItem
 * views under the scroll content. On enable and on every selection change it caches the selected
 * channel, rebuilds all items from ChatService.GetMessages, scrolls to the end and refreshes the
 * private or public badge. While enabled, a new message for the cached channel is appended and the
 * view follows it only if already near the bottom, and a removal event for that channel clears all
 * items. After each append the oldest items are trimmed so the count does not exceed
 * ChatService.GetNumMessages. The two buttons only raise events for other subviews.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Game.Chat.Components;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.UILib.Utils;
using TMPro;

namespace CyveVik.App.Screens.Game.Chat.Subviews
{
		public class MessagesSubview : BaseMiddleSubview
		{
				/// <summary>
				/// Compared against ScrollRect normalizedPosition.y, where 0 is the bottom and 1
				/// the top: at y = 0.1 a new message scrolls the view down, at y = 0.5 the reader's
				/// position is left alone.
				/// </summary>
				private const float MaxPositionToApplyScroll = 0.2f;
		
				public event Action OnWantSendSubview = delegate {};
				public event Action OnWantChannelsSubview = delegate {};
		
				[SerializeField] private ScrollRect _scrollRect;
				[SerializeField] private MessageItem _messageItemPrefab;
				[SerializeField] private Button _buttonMessage;
				[SerializeField] private Button _buttonChannels;
				[SerializeField] private LoadingHelper _loadingHelper;
				[SerializeField] private GameObject _gameObjectPrivate;
				[SerializeField] private GameObject _gameObjectPublic;
				[SerializeField] private TextMeshProUGUI _textNameShort;

				private readonly Pool<MessageItem> _messageItemsPool = new Pool<MessageItem>();
				private readonly List<MessageItem> _messageItems = new List<MessageItem>();
				
				/// <summary>
				/// Cached so message events can be matched against it; it is null while no channel
				/// is selected.
				/// </summary>
				private VisibleChannelData _selectedChannel;
				
				protected override void Awake()
				{
						base.Awake();
						// InitIfNotYet makes the repeat call in RecreateMessages harmless.
						InitPoolIfNotYet();
				}

				protected override void OnEnable()
				{
						base.OnEnable();
						
						// Runs before subscribing so a selection made while disabled is shown at
						// once.
						HandleSelectedChannel();
						AddHandlers();
				}

				protected override void OnDisable()
				{
						base.OnDisable();
						
						RemoveHandlers();
				}
				
				private void InitPoolIfNotYet()
				{
						PoolUtil.InitIfNotYet(_messageItemsPool, _messageItemPrefab, _scrollRect.content);
				}

				private void AddHandlers()
				{
						_buttonMessage.onClick.AddListener(OnWantSendSubview.Invoke);
						_buttonChannels.onClick.AddListener(OnWantChannelsSubview.Invoke);
				
						ChatService.OnSelectedChannelChanged += HandleSelectedChannel;
						ChatService.OnMessagesRemoved += MessagesRemovedHandler;
						ChatService.OnVisibleMessageAdded += MessageAddedHandler;
				}

				private void RemoveHandlers()
				{
						_buttonMessage.onClick.RemoveListener(OnWantSendSubview.Invoke);
						_buttonChannels.onClick.RemoveListener(OnWantChannelsSubview.Invoke);

						ChatService.OnSelectedChannelChanged -= HandleSelectedChannel;
						ChatService.OnMessagesRemoved -= MessagesRemovedHandler;
						ChatService.OnVisibleMessageAdded -= MessageAddedHandler;
				}

				private void MessageAddedHandler(VisibleChannelData channelData, VisibleMessageData message)
				{
						// Messages for any other channel are ignored.
						if (_selectedChannel == channelData)
						{
								AddItem(message);
								MoveScrollToEndIfNearEnd();
						}
				}

				private void MessagesRemovedHandler(VisibleChannelData channelData)
				{
						if (_selectedChannel == channelData)
						{
								DeactivateAllMessages();
						}
				}

				private void HandleSelectedChannel()
				{
						UpdateSelectedChannel();
						RecreateMessages();
						UpdateAvatar();
				}

				private void UpdateSelectedChannel()
				{
						_selectedChannel = ChatService.GetSelectedChannel();
				}

				private void RecreateMessages()
				{
						InitPoolIfNotYet();
						// Clearing comes first; with no selected channel the list stays empty and
						// no scroll is requested.
						DeactivateAllMessages();
						CreateLastMessagesIfCan();
				}

				private void UpdateAvatar()
				{
						// With no selected channel the badge keeps whatever it showed before.
						if (_selectedChannel != null)
						{
								GameObjectUtil.ChangeStateIfNeed(_gameObjectPrivate, !_selectedChannel.IsPublic);
								GameObjectUtil.ChangeStateIfNeed(_gameObjectPublic, _selectedChannel.IsPublic);

								BadgeUtil.Set(_selectedChannel, _textNameShort, null, true, _loadingHelper);
						}
				}

				private void DeactivateAllMessages()
				{
						PoolUtil.DeactivateAndClear(_messageItems, _messageItemsPool);
				}

				private void CreateLastMessagesIfCan()
				{
						if (_selectedChannel != null)
						{
								CreateLastMessages();
								MoveScrollToEnd();
						}
				}

				private void CreateLastMessages()
				{
						var messages = ChatService.GetMessages(_selectedChannel);
			
						foreach (var message in messages)
						{
								AddItem(message);
						}
				}

				private void MoveScrollToEndIfNearEnd()
				{
						if (_scrollRect.normalizedPosition.y < MaxPositionToApplyScroll)
						{
								MoveScrollToEnd();
						}
				}

				private void MoveScrollToEnd()
				{
						// The scroll is handed to UiUtil.ScrollAfterFrames with this component
						// passed in, instead of setting the position directly.
						UiUtil.ScrollAfterFrames(_scrollRect, this);
				}

				private void AddItem(VisibleMessageData message)
				{
						var messageItem = _messageItemsPool.CreateOrActivate();
						messageItem.Set(message);
						// Moving each item to last keeps newest messages at the bottom, whatever
						// sibling slot the pooled item held before.
						messageItem.transform.SetAsLastSibling();
						_messageItems.Add(messageItem);

						RemoveOldMessageIfLimitReached();
				}

				private void RemoveOldMessageIfLimitReached()
				{
						// Trim example: with a count of 50 and 52 items, differenceCount is 2, so
						// the two oldest items at the front are deactivated and removed. This also
						// runs for each message added while rebuilding.
						var numMessages = ChatService.GetNumMessages(_selectedChannel);

						if (_messageItems.Count > numMessages)
						{
								var differenceCount = _messageItems.Count - numMessages;
								// GetRange copies the front items, so they can be deactivated
								// before RemoveRange shortens the list.
								var itemsForRemove = _messageItems.GetRange(0, differenceCount);
								itemsForRemove.ForEach(_messageItemsPool.Deactivate);
								_messageItems.RemoveRange(0, differenceCount);
						}
				}
		}
}
