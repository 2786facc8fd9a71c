/*
 * Shows a countdown for a running timer activity. On each enable it clears the texts, reads the
 * activity's server start time, applies the optional running caption and starts a coroutine that
 * redraws the remaining time every half second of real time.
 */
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Services.Server;
using CyveVik.Activities.Modules.Timer.Model.Data;
using CyveVik.Activities.Components;
using CyveVik.Activities.Model.Utils;
using UnityEngine;
using TMPro;
using System.Collections;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Modules.Timer.Components
{
    public class TimerVisualizerItem: BaseActivityComponent<TimerSettingsData>
    {
        #region Constants

        private const float TimerIntervalInSeconds = 0.5f;

        #endregion

        #region Inspector

        [Header("Support")]
        [SerializeField] private TMP_Text _textTime;
        [SerializeField] private TextMeshProLocalizer _textRunningCaption;

        #endregion

        #region Fields

        private double _startServerTime;
        #endregion

        #region State

        private void OnEnable()
        {
            ResetTexts();
            UpdateTimerValues();
            UpdateRunningCaption();
            StartTimerTick();
        }
        #endregion

        #region Service methods

        private void ResetTexts()
        {
            _textRunningCaption.ResetText();
            _textTime.text = string.Empty;
        }

        private void UpdateTimerValues()
        {
            _startServerTime = ActivitiesUtil.GetStartServerTime(ActivityId);
        }

        private void UpdateRunningCaption()
        {
            // An empty caption leaves the localizer in its reset state.
            if (!string.IsNullOrEmpty(Settings.TimerRunningCaption))
            {
                _textRunningCaption.ChangeId(Settings.TimerRunningCaption);
            }
        }

        private void StartTimerTick()
        {
            StartCoroutine(TimerTickCoroutine());
        }
        #endregion

        #region Coroutines

        private IEnumerator TimerTickCoroutine()
        {
            while (true)
            {
                // Elapsed seconds are truncated, subtracted from the configured duration and
                // floored at zero: with 300 s configured and 75.8 s elapsed, 225 is shown.
                var secondsFormStart = (int) ServerService.GetDeltaFromServerTime(_startServerTime);
                var timeWithoutOverhead = Mathf.Max(0, Settings.ActiveDurationInSeconds - secondsFormStart);
                _textTime.text = StringUtil.GetTimeMmSs(timeWithoutOverhead);

                // Real-time waits keep ticking when the time scale changes; the loop ends only
                // when Unity stops the coroutine on disable.
                yield return new WaitForSecondsRealtime(TimerIntervalInSeconds);
            }
        }
        #endregion
    }
}
