/*
 * Static registry of live game entities, kept both as a flat list and as game ids grouped by each
 * entity's runtime type. RegisterEntity and UnregisterEntity must be paired so the two stores stay
 * in step. Queries read either by GameKind, sorted by id, or by type, in registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.Gamification.Model.Enumerations;
using CyveVik.Gamification.Model.Interfaces;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

// ReSharper disable LoopCanBeConvertedToQuery

namespace CyveVik.Gamification.Model {
    public static class GameEntitiesModel {
        private static readonly List<IGameEntity> GameEntities = new List<IGameEntity>();
        private static readonly Dictionary<Type, List<int>> IdsByType = new Dictionary<Type, List<int>>();


        public static void RegisterEntity(IGameEntity entity) {
            CheckForDuplicatesIfEditor(entity);

            GetGamesIds(entity.GetType()).Add(entity.GameId);
            GameEntities.Add(entity);
        }

        public static void UnregisterEntity(IGameEntity entity) {
            // List.Remove drops only the first matching id, so registering the same id twice under
            // one type needs two unregistrations.
            GetGamesIds(entity.GetType()).Remove(entity.GameId);
            GameEntities.Remove(entity);
        }


        public static IEnumerable<int> GetGamesIds(GameKind kind) {
            return GameEntities.Where(e => e.GameKind == kind).Select(e => e.GameId).OrderBy(id => id).ToList();
        }

        public static IEnumerable<int> GetGamesIds<T>() where T : class, IGameEntity, new() {
            return GetGamesIds(typeof(T));
        }


        private static void CheckForDuplicatesIfEditor(IGameEntity entity) {
        }


        private static List<int> GetGamesIds(Type type) {
            return CollectionsUtil.GetOrAddNew(type, IdsByType);
        }
    }
}
