/*
 * Flipchart game entity. It exposes the scene-assigned question, the left and right card
 * containers and the background sprites to the editing UI. At game start it also records the
 * current activity id per game id in a static table. FlipchartResultsModel reads that id to tell
 * whether stored results belong to the current run.
 */
using System.Collections.Generic;
using CyveVik.Gamification.Entities.Game;
using CyveVik.Gamification.Model.Utils;
using CyveVik.Gamification.Modules.Flipchart.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Flipchart.Entities
{
    public class FlipchartGameEntity : ServerSharedSettingsGameEntity<FlipchartBaseSettingsData>
    {
        [SerializeField] private string _question;
        [SerializeField] private Transform _leftCards;
        [SerializeField] private Transform _rightCards;
        [SerializeField] private Sprite[] _spritesBackgrounds;
        /// <summary>
        /// The table is static, so it is shared by every instance and outlives any single entity.
        /// Each start overwrites the entry for that game id.
        /// </summary>
        private static readonly Dictionary<int, long> LastActivityIdByGameId = new Dictionary<int, long>();

        /// <summary>
        /// Looks up gameId in the table through GetOrDefault.
        /// </summary>
        public static long GetGetLastActivityId(int gameId)
        {
            return gameId.GetOrDefault(LastActivityIdByGameId);
        }

        public string GetQuestion()
        {
            return _question;
        }

        public Transform GetLeftCards()
        {
            return _leftCards;
        }

        public Transform GetRightCards()
        {
            return _rightCards;
        }

        public Sprite[] GetSpritesBackgrounds()
        {
            return _spritesBackgrounds;
        }

        protected override void StartGameRunning()
        {
            // Recorded before base.StartGameRunning, so anything the base start triggers already
            // sees the current run's id.
            LastActivityIdByGameId[GameId] = GamesUtil.GetLastActivityId(GameId);
            base.StartGameRunning();
        }
    }
}
