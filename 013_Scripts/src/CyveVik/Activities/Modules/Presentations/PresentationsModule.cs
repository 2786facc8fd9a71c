/*
 * Static registry of loaded presentations, keyed by activity id. Entities call
 * HandlePresentationLoaded and HandlePresentationFinished to fill and clear three collections
 * together, and each call raises OnPresentationStateUpdated. Views can ask for slides and check
 * whether any loaded presentation is controllable by the current player. StartPresentationControl
 * raises OnStartPresentationControl with the first controllable id in load order.
 */
using System;
using System.Collections.Generic;
using CyveVik.Activities.Modules.Presentations.Model.Data;
using CyveVik.Activities.Modules.Presentations.Subviews;
using CyveVik.Core.Model.Users;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Modules.Presentations
{
    public class PresentationsModule : BaseActivitiesModule<PresentationsModule>
    {
        private static readonly Dictionary<int, int>       PlayerRoleForControlByActivityId = new Dictionary<int, int>();
        private static readonly Dictionary<int, string[]>  SlidesByActivityId               = new Dictionary<int, string[]>();
        /// <summary>
        /// Keeps load order, which FindIndex uses to pick the first controllable presentation.
        /// Loading the same id twice adds it twice, and Remove takes out only the first copy.
        /// </summary>
        private static readonly List<int>                  LoadedPresentationIds            = new List<int>();

        public static event Action<int> OnStartPresentationControl = activityId => { };
        public static event Action OnPresentationStateUpdated = () => { };

        public static bool HasCanAskPresentation()
        {
            // True when any loaded presentation has a control role above 0, whatever roles the
            // current player holds.
            return LoadedPresentationIds.Exists(id => PlayerRoleForControlByActivityId.ContainsKey(id) &&
                                                      PlayerRoleForControlByActivityId[id] > 0);
        }

        public static bool HasCanControlPresentation()
        {
            return GetCanControlPresentationIndex() >= 0;
        }

        public static string[] GetSlidesOrNull(int activityId)
        {
            return activityId.GetOrNull(SlidesByActivityId);
        }

        public static bool IsLoaded(int activityId)
        {
            return SlidesByActivityId.ContainsKey(activityId);
        }

        public static void HandlePresentationLoaded(int activityId, int playerRoleForControl, string[] slides)
        {
            PlayerRoleForControlByActivityId[activityId] = playerRoleForControl;
            SlidesByActivityId[activityId] = slides;
            LoadedPresentationIds.Add(activityId);
            OnPresentationStateUpdated?.Invoke();
        }

        public static void HandlePresentationFinished(int activityId)
        {
            PlayerRoleForControlByActivityId.Remove(activityId);
            SlidesByActivityId.Remove(activityId);
            LoadedPresentationIds.Remove(activityId);
            OnPresentationStateUpdated?.Invoke();
        }

        private static int GetCanControlPresentationIndex()
        {
            return LoadedPresentationIds.FindIndex(CanControlPresentation);
        }

        public static void StartPresentationControl()
        {
            var index = GetCanControlPresentationIndex();

            if (index >= 0)
            {
                // The index comes from FindIndex on this same list, so it is in range here.
                OnStartPresentationControl?.Invoke(LoadedPresentationIds[index]);
            }
        }

        private static bool CanControlPresentation(int id)
        {
            // ContainsKey guards against ids in the list that have no role entry.
            return PlayerRoleForControlByActivityId.ContainsKey(id) &&
                    UsersModel.HasCurrentPlayerRole(PlayerRoleForControlByActivityId[id]);
        }
    }
}
