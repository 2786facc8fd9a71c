/*
 * Shows a poll result panel for the running game of type TGame once the settings' DelayBefore has
 * passed since the game's server start time, plus a small offset. OnEnable hides the container and
 * finds the running game. It then reads the game's last activity id, settings and start time, and
 * schedules a show time that Update checks each frame. When that time passes, the container is
 * activated and the subclass's UpdateView fills it. While the panel is visible, each session user
 * data event moves the show time to _delayOffset seconds ahead, so a burst of events leads to one
 * redraw after the last of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CyveVik.App.Model.Players;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.Interfaces;
using CyveVik.Gamification.Model.Utils;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Modules.Polls.Components.Items
{
    /// <summary>
    /// Visualizer base item
    /// </summary>
    /// <typeparam name="TGame">The game type to use</typeparam>
    /// <typeparam name="TSettings">The settings type to use</typeparam>
    public abstract class BasePollVisualizerItem<TGame, TSettings> : MonoBehaviour, IWithEnum
        where TGame : class, IGameEntity, new() where TSettings : BasePollSettingsData, new()
    {
        [SerializeField] GameObject _gameObjectContainer;
        /// <summary>
        /// Seconds added to every scheduled show or refresh, both the first delayed show and each
        /// data-driven redraw.
        /// </summary>
        [SerializeField] float _delayOffset = 0.2f;

        /// <summary>
        /// Id of the game of type TGame found in the Running state on enable. It is null when none
        /// is running; then no settings are loaded and the view is never scheduled.
        /// </summary>
        int? _gameId;
        /// <summary>
        /// Time.time at which Update shows or refreshes the view; float.MaxValue means nothing is
        /// scheduled.
        /// </summary>
        float _timeToShowOrUpdateView = float.MaxValue;
        double _startServerTime = 0;
        /// <summary>
        /// Only session user data tagged with this activity id counts as belonging to the current
        /// game run.
        /// </summary>
        long _lastActivityId;

        /// <summary>
        /// Set the view with data
        /// </summary>
        protected abstract void UpdateView();

        /// <summary>
        /// Got settings
        /// </summary>
        protected TSettings Settings { get; private set; }

        #region Overriden

        protected virtual void OnEnable()
        {
            // Starts hidden on every enable, so a panel left over from a previous run is not shown
            // before the delay.
            _gameObjectContainer.SetActive(false);

            _gameId = GamesUtil.FindGameId<TGame>(GameState.Running);

            // Clears any time left from before a disable; if no game is running it stays at
            // float.MaxValue.
            _timeToShowOrUpdateView = float.MaxValue;
            // InitValues must run before ShowViewAfterDelay, which reads Settings.DelayBefore and
            // the start time that InitValues loads.
            InitValues();
            ShowViewAfterDelay();
            // Subscribed while enabled and removed again in OnDisable.
            UsersModel.DataEvents.AddHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }

        protected virtual void Update()
        {
            // Resetting to float.MaxValue before ShowView makes each scheduled show fire once
            // rather than every frame.
            if (Time.time > _timeToShowOrUpdateView)
            {
                _timeToShowOrUpdateView = float.MaxValue;
                ShowView();
            }
        }

        protected virtual void OnDisable()
        {
            UsersModel.DataEvents.RemoveHandler<UniversalSessionUserData>(UniversalSessionUserHandler);
        }

        #endregion

        #region Logic

        /// <summary>
        /// Get a collection of suitable user data with last activity id
        /// </summary>
        /// <returns>The collection to use</returns>
        protected IEnumerable<UniversalSessionUserData> GetSuitableUserDataCollection()
        {
            // Takes each observed player's session data, initialising it if absent, and keeps
            // those whose LastActivityId matches the current run. The result is materialised into
            // a list.
            return PlayersModel.GetAllObservedPlayers()
                .Select(userId => UsersModel.GetOrInitSession<UniversalSessionUserData>(userId))
                .Where(userData => userData.Data.LastActivityId == _lastActivityId).ToList();
        }

        /// <summary>
        /// Get a collection of suitable user data from a group of players
        /// </summary>
        /// <param name="groupsRoleIds">The ids of group to use</param>
        /// <returns>The collection to use</returns>
        protected IEnumerable<UniversalSessionUserData> GetSuitableUserDataCollectionFor(List<int> groupsRoleIds)
        {
            // Keeps the first suitable player found for each group role, in the order of the
            // suitable collection. Players with no role from groupsRoleIds, or whose group already
            // has a player, are skipped. For example, groups [5, 6] and players A(5), B(5), C(6)
            // yield A and C.
            IEnumerable<UniversalSessionUserData> suitableUserDataCollection = GetSuitableUserDataCollection();
            List<UniversalSessionUserData> userDataOnePerGroup = new List<UniversalSessionUserData>();
            List<int> occupiedGroupsRoleIds = new List<int>();

            foreach (UniversalSessionUserData userData in suitableUserDataCollection)
            {
                int? roleId = UsersModel.GetPlayerRoleFrom(userData.UserId, groupsRoleIds);

                if (roleId.HasValue && !occupiedGroupsRoleIds.Contains(roleId.Value))
                {
                    occupiedGroupsRoleIds.Add(roleId.Value);
                    userDataOnePerGroup.Add(userData);
                    // Stops as soon as every group has a player; if groupsRoleIds holds duplicate
                    // ids the count is never reached and the loop runs to the end.
                    if (occupiedGroupsRoleIds.Count >= groupsRoleIds.Count)
                    {
                        break;
                    }
                }
            }

            return userDataOnePerGroup;
        }

        void InitValues()
        {
            if (_gameId.HasValue)
            {
                int gameId = _gameId.Value;
                int settingsDataId = GamesSettingsModel.GetSettingsDataId(gameId);
                GamesData gamesData = EventSharedModel.GetOrInitServer<GamesData>(4);

                _lastActivityId = gamesData.GetLastActivityId(gameId);

                Settings = EventSharedModel.GetOrInitServer<TSettings>(settingsDataId);

                _startServerTime = gamesData.GetStartServerTime(gameId);
            }
        }

        void ShowViewAfterDelay()
        {
            if (_gameId.HasValue)
            {
                // Example: DelayBefore 5 with 2 seconds passed since the server start gives a
                // delay of 3, so the view shows 3.2 seconds from now with the default offset. If 7
                // seconds have passed, Mathf.Max clamps the delay to 0 and only the offset
                // remains.
                float passedTime = ServerService.GetDeltaFromServerTime(_startServerTime);
                float delay = Mathf.Max(0, Settings.DelayBefore - passedTime);
                _timeToShowOrUpdateView = Time.time + delay + _delayOffset;
            }
        }

        void ShowView()
        {
            _gameObjectContainer.SetActive(true);

            UpdateView();
        }

        void UniversalSessionUserHandler(UniversalSessionUserData data)
        {
            // Only a panel already on screen is refreshed; before the first show, the delayed
            // schedule is left alone.
            if (_gameObjectContainer.activeSelf)
            {
                _timeToShowOrUpdateView = Time.time + _delayOffset;
            }
        }

        #endregion
    }
}
