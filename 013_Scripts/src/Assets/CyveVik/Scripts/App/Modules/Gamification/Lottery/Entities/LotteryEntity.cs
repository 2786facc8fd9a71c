/*
 * Runs a lottery over hidden chat data messages while enabled. Each enabled client shows the draw
 * on its visualizers, and a client holding the admin role also hosts the draw. The host keeps
 * broadcasting candidate requests, and eligible clients answer privately, with better odds each
 * round. Once any answer has arrived, the host picks one at random and broadcasts the winner. The
 * winner's client later trades its player role for the winner role.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Common.Utils;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.Lottery.Components;
using CyveVik.Gamification.Modules.Lottery.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Lottery.Entities
{
    public class LotteryEntity : BaseEntity
    {
        /// <summary>
        /// Seconds the host waits before the request loop starts; the first request goes out one
        /// _requestCandidatesTimeout after that.
        /// </summary>
        [SerializeField] private float _requestCandidatesDelay = 10;
        [SerializeField] private float _requestCandidatesTimeout = 2;
        /// <summary>
        /// Starting one-in-N reply odds: with a value of 20, each eligible client answers the first
        /// request with a 1 in 20 chance.
        /// </summary>
        [SerializeField] private int _startRandomRange = 20;
        [PlayerRoleEnum] [SerializeField] private int _lotteryPlayerRoleId;
        [PlayerRoleEnum] [SerializeField] private int _lotteryWinnerRoleId;
        [PlayerRoleEnum] [SerializeField] private int _lotteryAdminRoleId;
        [SerializeField] private float _finishDuration = 5f;
        [SerializeField] private List<LotteryVisualizer> _lotteryVisualizers;
        
        /// <summary>
        /// Answers collected by the host. The list is reset only when the holding coroutine starts,
        /// so late replies stay in it until the next draw.
        /// </summary>
        private readonly List<LotteryCandidateData> _candidates = new List<LotteryCandidateData>();

        private void OnEnable()
        {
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
            _candidates.Add(data);
        }
        
        private void LotteryWinnerHandler(LotteryWinnerData data)
        {
            VisualizeFinishLottery(data.WinnerName);
            
            // Every client shows the reveal. Only the client whose current user id matches the
            // winner applies the win, and only after _finishDuration, the same time the
            // visualizers take to type the name.
            if (data.WinnerUserId == UsersModel.CurrentUserId)
            {
                CoroutinesUtil.CallAfter(_finishDuration, this, ProcessWin);
            }
        }

        private void VisualizeStartLottery()
        {
            _lotteryVisualizers.ForEach(v =>
            {
                v.VisualizeStartLottery();
            });
        }
        
        private void VisualizeFinishLottery(string playerName)
        {
            _lotteryVisualizers.ForEach(v =>
            {
                v.VisualizeFinishLottery(playerName, _finishDuration);
            });
        }
        
        private void HideVisualization()
        {
            _lotteryVisualizers.ForEach(v =>
            {
                v.HideVisualization();
            });
        }
        
        private void StartLotteryHoldingIfCan()
        {
            if (UsersModel.HasCurrentPlayerRole(_lotteryAdminRoleId))
            {
                StartCoroutine(LotteryHoldingCoroutine());
            }
        }

        private void RequestCandidatesHandler(RequestCandidatesData data)
        {
            // Random.Range with int bounds excludes the upper bound, so 0 comes up with a chance
            // of 1/RandomRange; at a RandomRange of 1, every eligible client answers.
            if (CanCurrentPlayerBeCandidate() && (UnityEngine.Random.Range(0, data.RandomRange) == 0))
            {
                SendCandidateTo(data.SenderUserId);
            }
        }

        private bool CanCurrentPlayerBeCandidate()
        {
            // Holding the winner role blocks candidacy even if the player role is still set.
            return UsersModel.HasCurrentPlayerRole(_lotteryPlayerRoleId) && !UsersModel.HasCurrentPlayerRole(_lotteryWinnerRoleId);
        }

        private void ProcessWin()
        {
            SendPlayerRoleWinner();
            
            Message.ShowWith("WonLottery", "Cool");
        }

        private void SendPlayerRoleWinner()
        {
            // Swaps the player role for the winner role in the mask, writes the mask back, and
            // shares it with the session; this also keeps the client out of later draws.
            var roleMask = UsersModel.CurrentPlayerRoleMask;
            roleMask = PlayerRoleUtil.Remove(roleMask, _lotteryPlayerRoleId);
            roleMask = PlayerRoleUtil.Add(roleMask, _lotteryWinnerRoleId);
            UsersModel.CurrentPlayerRole.Mask = roleMask;
            
            CommunicationSystem.SendSessionUser(UsersModel.CurrentPlayerRole);
        }

        private IEnumerator LotteryHoldingCoroutine()
        {
            var randomRange = _startRandomRange;
            _candidates.Clear();
            
            yield return new WaitForSeconds(_requestCandidatesDelay);
            
            // Loops until at least one reply has arrived through LotteryCandidateHandler while the
            // coroutine waits.
            while (_candidates.Count == 0)
            {
                yield return new WaitForSeconds(_requestCandidatesTimeout);
                SendRequestCandidates(randomRange);
                // The odds improve each round, going 20, 19 and so on down to 1, where the clamp
                // holds them, so eventually every eligible client replies.
                randomRange = Mathf.Clamp(randomRange - 1, 1, _startRandomRange);
            }
            
            DeterminateAndSendWinner(_candidates);
        }

        private static void SendRequestCandidates(int randomRange)
        {
            ChatService.SendHiddenPublic(new RequestCandidatesData
            {
                RandomRange = randomRange
            });
        }

        private static void SendCandidateTo(int requesterUserId)
        {
            var name = UsersModel.CurrentBadge.Name;
            
            ChatService.SendHiddenPrivate(requesterUserId, new LotteryCandidateData
            {
                Name = name
            });
        }

        private static void DeterminateAndSendWinner(IList<LotteryCandidateData> candidates)
        {
            // The winner id comes from the message's SenderUserId, not from the Name the candidate
            // sent.
            var winner = candidates.GetRandomFrom();
            
            ChatService.SendHiddenPublic(new LotteryWinnerData
            {
                WinnerUserId = winner.SenderUserId,
                WinnerName = winner.Name
            });
        }
    }
}
