/*
 * Base for poll result panels that stay hidden until the running activity's configured delay has
 * passed, then show and refresh themselves from players' session data. On enable, the panel looks
 * up the running activity of type TGame, reads that run's start id, settings and server start
 * time, and schedules the first show. Update fires the pending show once; float.MaxValue in
 * _timeToShowOrUpdateView means nothing is pending. While the panel is visible, each session data
 * event reschedules a refresh _delayOffset later. Subclasses only implement UpdateView and use the
 * two collection helpers, which return data from the current run only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Activities.Model.Utils;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.App.Model.Players;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Modules.Polls.Components.Items
{
    public abstract class BasePollVisualizerItem<TGame, TSettings> : MonoBehaviour, IWithEnum
        where TGame : class, IActivityEntity, new()
        where TSettings : BasePollSettingsData, new()
    {
        [SerializeField]
        private GameObject _gameObjectContainer;
        [SerializeField]
        private float _delayOffset = 0.2f;

        /// <summary>
        /// Null when no activity of type TGame is running; InitValues and ShowViewAfterDelay then
        /// do nothing, and the container stays hidden.
        /// </summary>
        private int? _activityId;
        /// <summary>
        /// Time.time at which the next show or refresh fires. Time.time never exceeds
        /// float.MaxValue, so that value disables the check in Update.
        /// </summary>
        private float _timeToShowOrUpdateView = float.MaxValue;
        private double _startServerTime;
        /// <summary>
        /// Start id of the run this panel belongs to; it is used to drop session data left over
        /// from earlier runs.
        /// </summary>
        private long _activityStartId;

        protected TSettings Settings { get; private set; }

        protected virtual void OnEnable()
        {
            // The panel is hidden first so that stale content is not visible during the delay
            // before the first show.
            _gameObjectContainer.SetActive(false);
            _activityId = ActivitiesUtil.FindActivityId<TGame>(ActivityState.Running);
            // Clears any refresh left pending from a previous enable before a new one is
            // scheduled.
            _timeToShowOrUpdateView = float.MaxValue;
            InitValues();
            ShowViewAfterDelay();
            
            // The handler is removed again in OnDisable, so events reach only an enabled panel.
            UsersModel.DataEvents.AddHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }

        protected virtual void Update()
        {
            if (Time.time > _timeToShowOrUpdateView)
            {
                // The timer is reset before ShowView, so each scheduled time triggers at most one
                // refresh.
                _timeToShowOrUpdateView = float.MaxValue;
                ShowView();
            }         
        }

        protected virtual void OnDisable()
        {
            UsersModel.DataEvents.RemoveHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }

        protected IEnumerable<UniversalSessionUserData> GetSuitableUserDataCollection()
        {
            // Keeps session data whose ActivityStartId equals this run's id. ToList makes the
            // result a fixed snapshot.
            return PlayersModel.GetAllObservedPlayers()
                .Select(UsersModel.GetUniversalSession)
                .Where(userData => userData.Data.ActivityStartId == _activityStartId).ToList();
        }
        
        /// <summary>
        /// Returns at most one entry per role in teamsRoleIds, and the first player found for a
        /// role wins. Players with no role from the list are skipped, and the loop stops once every
        /// role is filled. Example: roles [5,6] and players A(5), B(5), C(6) give A and C.
        /// </summary>
        protected IEnumerable<UniversalSessionUserData> GetSuitableUserDataCollectionFor(List<int> teamsRoleIds)
        {
            var userDataCollection = GetSuitableUserDataCollection();
            var result = new List<UniversalSessionUserData>();
            var listedRoleIds = new List<int>();
            foreach (var item in userDataCollection)
            {
                int? playerRoleId = UsersModel.GetPlayerRoleFrom(item.UserId, teamsRoleIds);
                if (playerRoleId == null || listedRoleIds.Contains(playerRoleId.Value))
                {
                    continue;
                }
                listedRoleIds.Add(playerRoleId.Value);
                result.Add(item);
                if (listedRoleIds.Count >= teamsRoleIds.Count)
                {
                    break;
                }
            }
            
            return result;
        }

        private void InitValues()
        {
            if (_activityId == null)
            {
                return;
            }

            int activityId = _activityId.Value;
            _activityStartId = ActivitiesUtil.GetActivityStartId(activityId);
            Settings = ActivitiesSettingsModel.GetSettings<TSettings>(activityId);
            _startServerTime = ActivitiesUtil.GetStartServerTime(activityId);
        }

        private void ShowViewAfterDelay()
        {
            if (_activityId == null)
            {
                return;
            }
            
            // Seconds already elapsed since the run started on the server; the wait is shortened
            // by this amount. Example: DelayBefore 5, elapsed 2, offset 0.2 shows the panel 3.2 s
            // from now. If elapsed is 7, the max clamps the wait to 0 and only the offset remains.
            float deltaTime = ServerService.GetDeltaFromServerTime(_startServerTime);
            float timeBeforeShow = Mathf.Max(0f, Settings.DelayBefore - deltaTime);
            _timeToShowOrUpdateView = Time.time + timeBeforeShow + _delayOffset;
        }

        private void ShowView()
        {
            _gameObjectContainer.SetActive(true);
            UpdateView();
        }

        protected abstract void UpdateView();

        /// <summary>
        /// Only a visible panel reacts. Each event pushes the refresh to _delayOffset from now, so
        /// a burst of events ends in one refresh after the last of them.
        /// </summary>
        private void UniversalSessionUserHandler(UniversalSessionUserData data)
        {
            if (_gameObjectContainer.activeSelf)
            {
                _timeToShowOrUpdateView = Time.time + _delayOffset;
            }
        }
    }
}
