/*
 * Shows one voice chat participant, with name and badge details and a circular indicator that
 * animates while that person is talking. Set binds the item to a user id, looks up that user's
 * SpeakerHolder, and then either shows a cached badge or asks the user for one through a hidden
 * chat message and waits for the reply. While enabled, the item is registered with
 * PlayerLoopModule, whose per-frame ProcessUpdate turns the indicator on or off.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Voice;
using CyveVik.Core.Services.Voice.Components;
using CyveVik.Core.Systems.Communication.Model.Data;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using PrinoNo.CoreLib.Patterns.Listing;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.VoiceHud
{
    public class VoiceUserItem : MonoBehaviour, IUpdateLooped
    {
        [SerializeField] private LoadingHelper[] _loadingHelpers;
        [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private TextMeshProUGUI _textNameInitials;
        [SerializeField] private TextMeshProUGUI _textInfo;
        [SerializeField] private BaseCircleGraphic _progressIndicator;
        [SerializeField] private Button _buttonSendMessage;

        private int _userId;
        private SpeakerHolder _speakerHolder;
        private bool _isIndicator;
        /// <summary>
        /// Guards the BadgeResponseData subscription so a reused item never subscribes twice.
        /// </summary>
        private bool _wasBadgeHandlerAdded;

        public void Set(int userId)
        {
            _userId = userId;
            // Matched against userId.ToString(); when no holder matches, the field stays null and
            // the indicator for another user never turns on.
            _speakerHolder = ListedMonoBehaviour<SpeakerHolder>.Find(h => h.UserId.Equals(userId.ToString()));
            UpdateBadgeViewOrRequest();
        }

        void IUpdateLooped.ProcessUpdate()
        {
            // For the current user the indicator follows the local recorder (transmit enabled and
            // level sufficient); for others it follows their speaker playback.
            var isMe = _userId == UsersModel.CurrentUserId;
            var recorderIndicator = VoiceService.IsTransmitEnabled && VoiceService.IsSufficientRecorderLevel;
            var speakerIndicator = _speakerHolder != null && _speakerHolder.IsPlaying;
            var showIndicator = isMe ? recorderIndicator : speakerIndicator;
            ChangeIndicatorStateIfNeed(showIndicator);
        }

        private void Awake()
        {
            if (_buttonSendMessage != null)
            {
                _buttonSendMessage.onClick.AddListener(SendMessageClickHandler);
            }
        }

        private void OnEnable()
        {
            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            // Leaving the loop, dropping the badge subscription and stopping the tween lets a
            // pooled item be disabled without still reacting or animating.
            PlayerLoopModule.Remove(this);
            RemoveBadgeHandlerIfNeed();
            ChangeIndicatorStateIfNeed(false);
        }

        private void BadgeResponseHandler(BadgeResponseData data)
        {
            // Replies from other users are ignored; a matching reply unsubscribes before the badge
            // is shown.
            if (data.SenderUserId == _userId)
            {
                RemoveBadgeHandlerIfNeed();
                UpdateBadgeView();
            }
        }

        private void UpdateBadgeViewOrRequest()
        {
            // Texts and loading helpers are reset first, so a reused item does not show the
            // previous user's badge while the new one is pending.
            BadgeUtil.Reset(_textName, _textInfo, _loadingHelpers);
            if (UsersModel.ContainsBadge(_userId))
            {
                UpdateBadgeView();
            }
            else
            {
                AddBadgeHandlerIfNeed();
                // A request is sent on every Set whose user has no cached badge.
                ChatService.SendHiddenPrivate(_userId, BadgeRequestData.Instance, true, true);
            }
        }

        private void AddBadgeHandlerIfNeed()
        {
            if (!_wasBadgeHandlerAdded)
            {
                ChatService.DataEvents.AddHandler<BadgeResponseData>(BadgeResponseHandler);
                _wasBadgeHandlerAdded = true;
            }
        }

        private void RemoveBadgeHandlerIfNeed()
        {
            if (_wasBadgeHandlerAdded)
            {
                ChatService.DataEvents.RemoveHandler<BadgeResponseData>(BadgeResponseHandler);
                _wasBadgeHandlerAdded = false;
            }
        }

        private void UpdateBadgeView()
        {
            BadgeUtil.Set(_userId, _textNameInitials, null, true, Array.Empty<LoadingHelper>());
            BadgeUtil.Set(_userId, _textName, _textInfo, false, _loadingHelpers);
        }

        private void ChangeIndicatorStateIfNeed(bool isIndicator)
        {
            // Acts only on a change, so calling this every frame does not restart the animation.
            if (_isIndicator != isIndicator)
            {
                _isIndicator = isIndicator;
                // Killing tweens targeted at the indicator and zeroing the fill clears any earlier
                // animation.
                _progressIndicator.DOKill();
                _progressIndicator.AngleFill = 0;
                if (_isIndicator)
                {
                    // Tweens AngleFill from 0 to 360 over one second and loops forever back and
                    // forth; SetTarget ties the tween to _progressIndicator so DOKill above can
                    // stop it.
                    DOTween.To(GetTweenValue, SetTweenValue, 360, 1)
                        .SetTarget(_progressIndicator)
                        .SetLoops(-1, LoopType.Yoyo);
                }
            }
        }

        private float GetTweenValue()
        {
            return _progressIndicator.AngleFill;
        }

        private void SetTweenValue(float value)
        {
            _progressIndicator.AngleFill = value;
        }

        private void SendMessageClickHandler()
        {
            ChatService.DispatchWantSendMessage(_userId);
        }
    }
}
