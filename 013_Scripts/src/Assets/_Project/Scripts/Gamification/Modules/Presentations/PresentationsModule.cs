/*
 * Keeps static per-game presentation state: when a presentation loads, its slides and the player
 * role needed to control it are stored by game id, and the id is appended to a load-order list;
 * finishing removes all three entries. Each change raises OnPresentationStateUpdated so views can
 * query HasCanAskPresentation or HasCanControlPresentation again. StartPresentationControl picks
 * the first loaded presentation whose control role the current player holds and raises
 * OnStartPresentationControl with its game id.
 */
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using System;
using System.Collections.Generic;
using CyveVik.Core.Model.Models.Users;

namespace CyveVik.Gamification.Modules.Presentations
{
    public class PresentationsModule : BaseGamificationModule<PresentationsModule>
    {
        public static event Action OnPresentationStateUpdated = () => { };

        public static event Action<int> OnStartPresentationControl = _ => { };

        private static readonly Dictionary<int, int> PlayerRoleForControlByGameId = new Dictionary<int, int>();
        
        private static readonly Dictionary<int, string[]> SlidesByGameId = new Dictionary<int, string[]>();

        /// <summary>
        /// Load order matters here, because control is offered for the earliest-loaded presentation
        /// the player qualifies for, not the latest one.
        /// </summary>
        private static readonly List<int> LoadedPresentationIds = new List<int>();

        public static bool HasCanAskPresentation()
        {
            // True when any loaded presentation has a control role value above zero, whether or
            // not the current player holds that role.
            return LoadedPresentationIds.Exists(id => PlayerRoleForControlByGameId.ContainsKey(id) && PlayerRoleForControlByGameId[id] > 0);
        }
        
        public static bool HasCanControlPresentation()
        {
            return GetCanControlPresentationIndex() >= 0;
        }

        public static string[] GetSlidesOrNull(int gameId)
        {
            return CollectionsUtil.GetOrNull(gameId, SlidesByGameId);
        }

        public static bool IsLoaded(int gameId)
        {
            return SlidesByGameId.ContainsKey(gameId);
        }

        public static void HandlePresentationLoaded(int gameId, int playerRoleForControl, string[] slides)
        {
            PlayerRoleForControlByGameId[gameId] = playerRoleForControl;
            SlidesByGameId[gameId] = slides;
            LoadedPresentationIds.Add(gameId);
            OnPresentationStateUpdated?.Invoke();
        }

        public static void HandlePresentationFinished(int gameId)
        {
            PlayerRoleForControlByGameId.Remove(gameId);
            SlidesByGameId.Remove(gameId);
            LoadedPresentationIds.Remove(gameId);
            OnPresentationStateUpdated?.Invoke();
        }

        private static int GetCanControlPresentationIndex()
        {
            return LoadedPresentationIds.FindIndex(CanControlPresentation);
        }

        public static void StartPresentationControl()
        {
            var presentationIndex = GetCanControlPresentationIndex();
            // With no presentation the player can control, the event is not raised, so listeners
            // never receive a negative index or an unrelated id.
            if (presentationIndex < 0) return;
            OnStartPresentationControl?.Invoke(LoadedPresentationIds[presentationIndex]);
        }
        private static bool CanControlPresentation(int gameId)
        {
            return PlayerRoleForControlByGameId.ContainsKey(gameId) && UsersModel.HasCurrentPlayerRole(PlayerRoleForControlByGameId[gameId]);
        }
    }
}
