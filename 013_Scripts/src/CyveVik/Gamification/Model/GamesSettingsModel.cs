/*
 * Maps game ids to the registered entity that stores each game's settings; a later registration
 * with the same GameId replaces the earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Gamification.Model.Interfaces;

namespace CyveVik.Gamification.Model {
    public static class GamesSettingsModel {
        private static readonly Dictionary<int, ISettingsStoredGameEntity> EntityByGameId = new Dictionary<int, ISettingsStoredGameEntity>();

        public static void RegisterEntity(ISettingsStoredGameEntity entity) {
            EntityByGameId[entity.GameId] = entity;
        }

        public static void UnregisterEntity(int gameId) {
            EntityByGameId.Remove(gameId);
        }


        public static bool CanHaveSettings(int gameId) {
            return EntityByGameId.ContainsKey(gameId);
        }

        /// <summary>
        /// Indexes the dictionary directly, so an unregistered id throws KeyNotFoundException, as
        /// it does in GetSettingsPrefab; callers should check CanHaveSettings first.
        /// </summary>
        public static int GetSettingsDataId(int gameId) {
            return EntityByGameId[gameId].SettingsDataId;
        }

        public static GameObject GetSettingsPrefab(int gameId) {
            return EntityByGameId[gameId].PrefabSettings;
        }

        public static bool HasReceivedSettings(int gameId) {
            // Unregistered ids give false rather than throwing.
            return EntityByGameId.ContainsKey(gameId) && EntityByGameId[gameId].HasReceivedSettings;
        }
    }
}
