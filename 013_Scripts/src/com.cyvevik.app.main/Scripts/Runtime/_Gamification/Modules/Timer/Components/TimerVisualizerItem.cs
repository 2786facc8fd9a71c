/*
 * Shows a countdown for whichever timer game is Running when the component is enabled. It looks up
 * that game's settings and start time once, then sets the localized running caption. After that it
 * redraws the remaining time as minutes and seconds every half second of real time. With no
 * running timer game, both texts stay cleared and no coroutine starts.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Services.Server;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.Utils;
using CyveVik.Gamification.Modules.Timer.Entities;
using CyveVik.Gamification.Modules.Timer.Model.Data;
using PrinoNo.CoreLib.Extensions;

namespace CyveVik.Gamification.Modules.Timer.Components
{
    public class TimerVisualizerItem : MonoBehaviour
    {
        private const float TimerIntervalInSeconds = .5f;
        
        [SerializeField] private TMP_Text _textTime;
        [SerializeField] private TextMeshProLocalizer _textRunningCaption;

        /// <summary>
        /// Null when no timer game is in the Running state; the settings and start-time fields
        /// below are refreshed only when this has a value.
        /// </summary>
        private int? _runningTimerId;
        private TimerSettingsData _runningTimerSettings;
        private double _startServerTime;

        private void OnEnable()
        {
            ResetTexts();
            UpdateTimerValues();
            UpdateRunningCaption();
            StartTimerTickIfCan();
        }

        private void ResetTexts()
        {
            _textRunningCaption.ResetText();
            _textTime.text = string.Empty;
        }
        
        private void UpdateTimerValues()
        {
            _runningTimerId = GamesUtil.FindGameId<TimerGameEntity>(GameState.Running);
            if (!_runningTimerId.HasValue) 
                return;
            
            int gameId = _runningTimerId.Value;
            int dataId = GamesSettingsModel.GetSettingsDataId(gameId);
            _runningTimerSettings = EventSharedModel.GetOrInitServer<TimerSettingsData>(dataId);
            _startServerTime = EventSharedModel.GetOrInitServer<GamesData>((int)EventDataId.Games).GetStartServerTime(gameId);
        }

        private void UpdateRunningCaption()
        {
            // The null-conditional covers settings never having been loaded; the caption then
            // stays as ResetText left it.
            if (string.IsNullOrEmpty(_runningTimerSettings?.TimerRunningCaption))
                return;
                
            _textRunningCaption.ChangeId(_runningTimerSettings.TimerRunningCaption);
        }

        private void StartTimerTickIfCan()
        {
            if (_runningTimerId.HasValue)
                StartCoroutine(TimerTickCoroutine());
        }

        private IEnumerator TimerTickCoroutine()
        {
            while (true)
            {
                int deltaSecondsFromStartTime = (int)ServerService.GetDeltaFromServerTime(_startServerTime);
                // Clamped at zero so that once the duration has passed, the display shows 00:00.
                // For example, a 90 s duration checked 30 s after start gives 60, which shows as
                // "01:00".
                int remainingSeconds = Mathf.Max(0, _runningTimerSettings.ActiveDurationInSeconds - deltaSecondsFromStartTime);
                _textTime.text = TimeSpan.FromSeconds(remainingSeconds).ToString("mm\\:ss");
                yield return new WaitForSecondsRealtime(TimerIntervalInSeconds);
            }
        }
    }
}
