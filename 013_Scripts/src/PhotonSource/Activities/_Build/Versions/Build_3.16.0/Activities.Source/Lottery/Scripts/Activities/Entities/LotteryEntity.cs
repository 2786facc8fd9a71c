/*
 * Runs a chat-based lottery. Every client listens for three message types. The client with the
 * admin role waits, then keeps broadcasting candidate requests until at least one reply arrives,
 * and draws and broadcasts a winner. Eligible players answer each request with probability
 * 1/RandomRange. Every client shows the winner's name. The winning client then swaps its player
 * role for the winner role.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Lottery.Components;
using CyveVik.Activities.Modules.Lottery.Model.Data;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Enumerations;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;


namespace CyveVik.Activities.Modules.Lottery.Entities
{
	public class LotteryEntity : BaseEntity
	{
		/// <summary>
		/// These role ids are used for role checks and as arguments to BitMaskUtil on the current
		/// role mask.
		/// </summary>
		[PlayerRoleEnum, SerializeField] private int _lotteryPlayerRoleId = default;
		[PlayerRoleEnum, SerializeField] private int _lotteryWinnerRoleId = default;
		[PlayerRoleEnum, SerializeField] private int _lotteryAdminRoleId = default;

		[SerializeField] private List<LotteryVisualizer> _lotteryVisualizers = default;

		/// <summary>
		/// Seconds before the admin's request loop starts.
		/// </summary>
		[SerializeField] private float _requestCandidatesDelay = 10;
		/// <summary>
		/// Seconds waited before each request, including the first.
		/// </summary>
		[SerializeField] private float _requestCandidatesTimeout = 2;
		[SerializeField] private int _startRandomRange = 20;
		/// <summary>
		/// Length of the name reveal, also used as the delay before the winner's client processes
		/// the win.
		/// </summary>
		[SerializeField] private float _finishDuration = 5;

		/// <summary>
		/// Filled only by replies. It is cleared when a holding run starts, so it matters only on
		/// the admin client.
		/// </summary>
		private readonly List<LotteryCandidateData> _candidates = new List<LotteryCandidateData>();

		private void OnEnable()
		{
			// Handlers are registered before the admin coroutine starts, so replies to its first
			// request are already collected.
			AddHandlers();
			VisualizeStartLottery();
			StartLotteryHoldingIfCan();
		}

		private void OnDisable()
		{
			RemoveHandlers();
			HideVisualization();
		}

		private void AddHandlers()
		{
			ChatService.DataEvents.AddHandler<RequestCandidatesData>(RequestCandidatesHandler);
			ChatService.DataEvents.AddHandler<LotteryCandidateData>(LotteryCandidateHandler);
			ChatService.DataEvents.AddHandler<LotteryWinnerData>(LotteryWinnerHandler);
		}

		private void RemoveHandlers()
		{
			ChatService.DataEvents.RemoveHandler<RequestCandidatesData>(RequestCandidatesHandler);
			ChatService.DataEvents.RemoveHandler<LotteryCandidateData>(LotteryCandidateHandler);
			ChatService.DataEvents.RemoveHandler<LotteryWinnerData>(LotteryWinnerHandler);
		}

		private void LotteryCandidateHandler(LotteryCandidateData data)
		{
			// Each reply adds one entry, with no check for a sender already in the list.
			_candidates.Add(data);
		}

		private void LotteryWinnerHandler(LotteryWinnerData data)
		{
			VisualizeFinishLottery(data.WinnerName);

			// Only the winner's own client acts, and only after the reveal animation's duration.
			if (data.WinnerUserId == UsersModel.CurrentUserId)
				this.CallAfter(_finishDuration, ProcessWin);
		}

		private void VisualizeStartLottery()
		{
			_lotteryVisualizers.ForEach(v => v.VisualizeStartLottery());
		}

		private void VisualizeFinishLottery(string playerName)
		{
			_lotteryVisualizers.ForEach(v => v.VisualizeFinishLottery(playerName, _finishDuration));
		}

		private void HideVisualization()
		{
			_lotteryVisualizers.ForEach(v => v.HideVisualization());
		}

		private void StartLotteryHoldingIfCan()
		{
			if (UsersModel.HasCurrentPlayerRole(_lotteryAdminRoleId))
				StartCoroutine(LotteryHoldingCoroutine());
		}

		private void RequestCandidatesHandler(RequestCandidatesData data)
		{
			// Random.Range(int, int) excludes its upper bound, so the reply chance is
			// 1/RandomRange. For example, 20 gives 5%, and 1 always yields 0, so every eligible
			// player replies.
			if (CanCurrentPlayerBeCandidate() && Random.Range(0, data.RandomRange) == 0)
				SendCandidateTo(data.SenderUserId);
		}

		private bool CanCurrentPlayerBeCandidate()
		{
			// Holding the winner role excludes a player from later requests even while the player
			// role is still set.
			return UsersModel.HasCurrentPlayerRole(_lotteryPlayerRoleId)
				&& !UsersModel.HasCurrentPlayerRole(_lotteryWinnerRoleId);
		}

		private void ProcessWin()
		{
			SendPlayerRoleWinner();
			Message.Show("WonLottery", "Cool");
		}

		private void SendPlayerRoleWinner()
		{
			long roleMask = UsersModel.CurrentPlayerRoleMask;
			// Removing the player role and adding the winner role makes
			// CanCurrentPlayerBeCandidate false for this user afterwards.
			roleMask = BitMaskUtil.Remove(roleMask, _lotteryPlayerRoleId);
			roleMask = BitMaskUtil.Add(roleMask, _lotteryWinnerRoleId);

			UsersModel.CurrentPlayerRole.Mask = roleMask;
			// The updated role is sent with VolatileLevel.NearbyRooms.
			CommunicationSystem.SendSessionUser(UsersModel.CurrentPlayerRole, VolatileLevel.NearbyRooms);
		}

		private IEnumerator LotteryHoldingCoroutine()
		{
			// The range restarts from _startRandomRange on every run.
			int randomRange = _startRandomRange;
			_candidates.Clear();

			// With the defaults, the first request goes out after 10 + 2 = 12 seconds, since the
			// loop waits before each send.
			yield return new WaitForSeconds(_requestCandidatesDelay);

			// Replies arrive between iterations, so the count is rechecked after each wait. The
			// range goes 20, 19, … 1 and then stays at 1, because the lower clamp keeps every
			// later request reaching all eligible players. With no eligible players, requests keep
			// going out every timeout while the coroutine runs.
			while (_candidates.Count == 0)
			{
				yield return new WaitForSeconds(_requestCandidatesTimeout);
				SendRequestCandidates(randomRange);
				randomRange = Mathf.Clamp(randomRange - 1, 1, _startRandomRange);
			}

			// All candidates gathered by the time the loop exits take part in the draw, not only
			// the first.
			DeterminateAndSendWinner(_candidates);
		}

		private static void SendRequestCandidates(int randomRange)
		{
			var data = new RequestCandidatesData { RandomRange = randomRange };
			ChatService.SendHiddenPublic(data);
		}

		private static void SendCandidateTo(int requesterUserId)
		{
			string playerName = UsersModel.CurrentBadge.Name;
			var data = new LotteryCandidateData { Name = playerName };
			// The reply goes privately to the requester, so only the admin client collects
			// candidates.
			ChatService.SendHiddenPrivate(requesterUserId, data);
		}

		private static void DeterminateAndSendWinner(IList<LotteryCandidateData> candidates)
		{
			// The winner's user id comes from the chosen reply's SenderUserId, not from any value
			// inside the message.
			LotteryCandidateData chosenOne = RandomUtil.GetRandomFrom(candidates);
			var data = new LotteryWinnerData {
				WinnerUserId = chosenOne.SenderUserId,
				WinnerName = chosenOne.Name
			};
			ChatService.SendHiddenPublic(data);
		}
	}
}
