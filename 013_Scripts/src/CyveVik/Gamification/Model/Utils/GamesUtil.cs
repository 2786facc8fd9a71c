/*
 * Helpers that read the shared GamesData with id 4 for activity ids and find the first game of an
 * entity type that is in a given state.
 */
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.Enumerations;

// ReSharper disable PossiblyMistakenUseOfParamsMethod

namespace CyveVik.Gamification.Model.Utils {
    public static class GamesUtil {
        public static long GetLastActivityId(int gameId) {
            return EventSharedModel.GetOrInitServer<GamesData>(4).GetLastActivityId(gameId);
        }

        public static int? FindGameId<T>(GameState state) where T : class, Interfaces.IGameEntity, new() {
            // Ids come in registration order for the type, so the earliest registered match wins;
            // null means no game matches.
            foreach (int gamesId in GameEntitiesModel.GetGamesIds<T>()) {
                if (GamesStatesModel.GetGameState(gamesId) == state) {
                    return gamesId;
                }
            }

            return null;
        }
    }
}
