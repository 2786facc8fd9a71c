/*
 * Keeps the local player's scores per activity and converts between stored and displayed values.
 * Activities register an entity that sets row and score counts, score kinds, per-score
 * multipliers, team roles and reset behaviour. Activities without an entity fall back to defaults.
 * The own scores live in a cached row. For team activities that row is replaced by the matching
 * row of the shared ScoreboardData, which is read from ActivitiesModel at index 2. Setting a score
 * stores the visual value times its multiplier and raises OnOwnScoresChanged with the whole row.
 */
using System;
using System.Collections.Generic;
using CyveVik.Activities.Model.Data.Scoreboard;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Activities.Model.Utils;
using CyveVik.Core.Model.Activities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Activities.Model
{
    public static class ScoreboardModel
    {
        public static event Action<int, ScoreboardRowData> OnOwnScoresChanged = (activityId, data) => { };

        public static void RegisterEntity(IActivityEntityWithScoreboard entity)
        {
            EntityByActivityId[entity.ActivityId] = entity;
        }

        public static void UnregisterEntity(int activityId)
        {
            EntityByActivityId.Remove(activityId);
        }

        public static int GetNumRowsToShow(int activityId)
        {
            // Zero when no entity is registered for the activity.
            return GetEntityOrNull(activityId)?.NumRowsToShow ?? 0;
        }

        public static ScoreKind GetScoreKind(int activityId, int scoreIndex = 0)
        {
            var kinds = GetEntityOrNull(activityId)?.ScoreKinds;
            // Falls back to ScoreKind.Default when there is no entity, no kinds list, or the index
            // is past the end of the list.
            return kinds != null && kinds.Count > scoreIndex ? kinds[scoreIndex] : ScoreKind.Default;
        }

        public static float ConvertToVisualScore(int activityId, float score, int scoreIndex = 0)
        {
            // Stored scores are visual scores times a multiplier. Example: with the default
            // multiplier 17, a stored 34 shows as 2.
            return score / GetVisual2ScoreMultiplier(activityId, scoreIndex);
        }

        public static float GetOwnVisualScore(int activityId, int scoreIndex = 0)
        {
            // scoreIndex must be below the number of scores in the own row.
            var score = GetOrInitOwnScores(activityId).Scores[scoreIndex];
            return ConvertToVisualScore(activityId, score, scoreIndex);
        }

        public static void AddVisualScore(int activityId, int visualScoreToAdd = 1, int scoreIndex = 0)
        {
            // Example with the default multiplier 17: a stored 34 is visual 2, adding 1 gives 3,
            // and 51 is stored back.
            var visualScore = GetOwnVisualScore(activityId, scoreIndex) + visualScoreToAdd;
            SetVisualScore(activityId, visualScore, scoreIndex);
        }

        public static void SetVisualScore(int activityId, float visualScore, int scoreIndex = 0)
        {
            var data = GetOrInitOwnScores(activityId);
            // Listeners receive the whole row, not only the score at this index.
            data.Scores[scoreIndex] = visualScore * GetVisual2ScoreMultiplier(activityId, scoreIndex);
            OnOwnScoresChanged(activityId, data);
        }

        public static ScoreboardData GetScoreboard(int activityId, bool resetIfNeed = true)
        {
            // Reading can also clear the scoreboard: when resetIfNeed is set, a new activity start
            // wipes the rows for entities that ask for a reset.
            var data = ActivitiesModel.GetOrInitServer<ScoreboardData>(activityId, 2);

            if (resetIfNeed)
            {
                ResetScoreboardIfNeed(data, activityId);
            }

            return data;
        }

        public static void AddHandler(Action<ScoreboardData> handler)
        {
            ActivitiesModel.DataEvents.AddHandler(handler);
        }

        public static void RemoveHandler(Action<ScoreboardData> handler)
        {
            ActivitiesModel.DataEvents.RemoveHandler(handler);
        }

        public static bool IsOwnScores(int activityId, ScoreboardRowData scores)
        {
            // For team activities the own id is the team role value, so team rows are matched by
            // role and not by user id.
            return scores.OwnerId == GetOwnId(activityId);
        }

        // \ Privates: -------------------------------------------------------------------

        private const int DefaultScoreMultiplier = 17;

        /// <summary>
        /// Cached own row per activity. For team activities it can be the very row object stored in
        /// the shared scoreboard, so changing its scores also changes that scoreboard.
        /// </summary>
        private static readonly Dictionary<int, ScoreboardRowData> OwnScoresByActivityId = new Dictionary<int, ScoreboardRowData>();
        private static readonly Dictionary<int, IActivityEntityWithScoreboard> EntityByActivityId = new Dictionary<int, IActivityEntityWithScoreboard>();

        private static int GetOwnId(int activityId)
        {
            // Falls back to the current user id when the activity has no teams or
            // GetPlayerRoleFrom returns null.
            return GetTeamPlayerRole(activityId) ?? UsersModel.CurrentUserId;
        }

        private static string GetOwnName(int activityId)
        {
            var role = GetTeamPlayerRole(activityId);
            // Team rows are named after the role's enum name, and personal rows use the current
            // badge name.
            return role != null ? EnumModel.GetEnumName<PlayerRoleEnumAttribute>(role.Value) : UsersModel.CurrentBadge.Name;
        }

        private static int GetVisual2ScoreMultiplier(int activityId, int scoreIndex)
        {
            var multipliers = GetEntityOrNull(activityId)?.Visual2ScoreMultipliers;
            // The default multiplier 17 applies when there is no entity, no multipliers list, or
            // the index is past the end of the list.
            return multipliers != null && multipliers.Count > scoreIndex ? multipliers[scoreIndex] : DefaultScoreMultiplier;
        }

        private static int GetNumScores(int activityId)
        {
            // One score per row when no entity is registered.
            return GetEntityOrNull(activityId)?.NumScores ?? 1;
        }

        private static ScoreboardRowData GetOrInitOwnScores(int activityId)
        {
            // Runs on every access. GetScoreboard first runs the reset check, which may drop the
            // cached row, and then a team's row found in the shared scoreboard replaces the cache.
            UpdateFromScoreboardIfUseTeams(GetScoreboard(activityId), activityId);

            // A new row is built only when none is cached, for example after a reset or for a team
            // role that has no row yet. The new row is not added to the scoreboard's Rows here.
            if (OwnScoresByActivityId.ContainsKey(activityId) == false)
            {
                OwnScoresByActivityId[activityId] = new ScoreboardRowData
                {
                    OwnerId = GetOwnId(activityId),
                    OwnerName = GetOwnName(activityId),
                    Scores = new float[GetNumScores(activityId)]
                };
            }

            return OwnScoresByActivityId[activityId];
        }

        private static int? GetTeamPlayerRole(int activityId)
        {
            // Null when the activity is unregistered, does not use teams, or GetPlayerRoleFrom
            // yields null.
            return EntityByActivityId.TryGetValue(activityId, out var e) && e.UseTeams
                ? UsersModel.GetPlayerRoleFrom(UsersModel.CurrentUserId, e.TeamsPlayerRoles)
                : null;
        }

        private static void UpdateFromScoreboardIfUseTeams(ScoreboardData scoreboard, int activityId)
        {
            var role = GetTeamPlayerRole(activityId);

            if (role != null)
            {
                var scores = scoreboard.Rows.Find(r => r.OwnerId == role.Value);

                if (scores != null)
                {
                    OwnScoresByActivityId[activityId] = scores;
                }
            }
        }

        private static void ResetScoreboardIfNeed(ScoreboardData data, int activityId)
        {
            var activityStartId = ActivitiesUtil.GetActivityStartId(activityId);
            var entity = GetEntityOrNull(activityId);

            // Example: an entity with ToResetStoryboard whose activity has restarted gets a new
            // start id, so its rows and the cached own row are dropped. Without an entity nothing
            // is cleared.
            if (entity != null && entity.ToResetStoryboard && activityStartId != data.ActivityStartId)
            {
                data.Rows.Clear();
                OwnScoresByActivityId.Remove(activityId);
            }

            // The start id is stored even when nothing is reset, so the next read compares against
            // the current run.
            data.ActivityStartId = activityStartId;
        }

        private static IActivityEntityWithScoreboard GetEntityOrNull(int activityId)
        {
            return CollectionsUtil.GetOrNull(activityId, EntityByActivityId);
        }
    }
}
