/*
 * Debounces typed search text and sends searches as hidden public chat messages, then raises
 * OnSearchSuccess for matching responses. Each edit that reaches the minimum length pushes a
 * deadline forward, and Update sends the current text once that deadline passes. Role searches go
 * out at once through RequestByChat. Both paths stamp the request time, and responses that arrive
 * more than ten seconds later are ignored.
 */
using System;
using TMPro;
using UnityEngine;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication.Model.Data;

namespace CyveVik.App.Screens.Common.Components
{
	public class SearchPerformer : MonoBehaviour
	{
		public event Action<string> OnSearchValueChanged = (value) => { };
		public event Action<int, long> OnSearchSuccess = (userId, playerRolesMask) => { };

		[SerializeField]
		private float _timeoutBeforeSearch = 1f;

		[SerializeField]
		private TMP_InputField _inputFieldSearch = null;

		[SerializeField]
		private GameObject _gameObjectProgressTip = null;

		private const float MaxChatSearchDuration = 10;

		/// <summary>
		/// float.MaxValue means no search is pending: Time.time never exceeds it, so
		/// RequestUsersIfNeed stays idle.
		/// </summary>
		private float _timeToRequestUsers = float.MaxValue;
		private float _chatSearchRequestTime;
		private int _lastSearchRoleId;

		private static int MinSearchLength => EventSettings.MinSearchLength;
		private static Core.Model.Shared.Data.EventSettingsData EventSettings => Core.Model.Shared.SharedModel.EventSettings;

		public void ResetSearch()
		{
			_inputFieldSearch.text = string.Empty;
		}

		public void ShowProgressTip()
		{
			_gameObjectProgressTip.SetActive(true);
			_gameObjectProgressTip.transform.SetAsLastSibling();
		}

		public void HideProgressTip()
		{
			_gameObjectProgressTip.SetActive(false);
		}

		public void RequestByChat(int playerRoleValue)
		{
			// Zero or negative roles send nothing, because a response with role id zero is matched
			// by text instead.
			if (playerRoleValue <= 0)
			{
				return;
			}

			_chatSearchRequestTime = Time.time;
			_lastSearchRoleId = playerRoleValue;
			HideAllTips();

			ChatService.SendHiddenPublic(new SearchRequestData {SearchRoleId = _lastSearchRoleId});
		}

		private void OnEnable()
		{
			_inputFieldSearch.onValueChanged.AddListener(InputFieldValueHandler);
			ChatService.DataEvents.AddHandler<SearchResponseData>(SearchResponseHandler);
		}

		private void OnDisable()
		{
			_inputFieldSearch.onValueChanged.RemoveListener(InputFieldValueHandler);
			ChatService.DataEvents.RemoveHandler<SearchResponseData>(SearchResponseHandler);
		}

		private void Update()
		{
			RequestUsersIfNeed();
		}

		private void InputFieldValueHandler(string value)
		{
			OnSearchValueChanged.Invoke(value);

			if (value?.Length >= MinSearchLength)
			{
				// Each edit restarts the delay. With a 1 second timeout, edits at 5.0 and 5.4 move
				// the send time to 6.4.
				_timeToRequestUsers = Time.time + _timeoutBeforeSearch;
				ShowProgressTip();
			}
			else
			{
				HideAllTips();
			}
		}

		private void RequestUsersIfNeed()
		{
			if (Time.time > _timeToRequestUsers)
			{
				if (_inputFieldSearch.text?.Length >= MinSearchLength)
				{
					// Clearing the deadline first makes the text go out once instead of every
					// frame.
					_timeToRequestUsers = float.MaxValue;
					_chatSearchRequestTime = Time.time;
					HideAllTips();
					ChatService.SendHiddenPublic(new SearchRequestData {SearchText = _inputFieldSearch.text});
				}
			}
		}

		private void SearchResponseHandler(SearchResponseData data)
		{
			if (Time.time - _chatSearchRequestTime <= MaxChatSearchDuration)
			{
				// A text response must have role id zero and match the current field text. A role
				// response must carry the last requested role id.
				if (data.SearchRoleId == 0 && data.SearchText == _inputFieldSearch.text ||
						data.SearchRoleId > 0 && data.SearchRoleId == _lastSearchRoleId)
				{
					OnSearchSuccess.Invoke(data.SenderUserId, data.PlayerRoleData.Mask);
				}
			}
		}

		private void HideAllTips()
		{
			_gameObjectProgressTip.SetActive(false);
		}

	}
}
