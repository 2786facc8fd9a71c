/*
 * Keeps game states in step with the shared Games data while enabled. On enable it applies the
 * Games data currently held by EventSharedModel, subscribes to later GamesData events, and
 * requests both the games data and the current user's data until success. On disable it
 * unsubscribes.
 */
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;

namespace CyveVik.Gamification.Modules
{
    public class CoreGamificationModule : BaseGamificationModule<CoreGamificationModule>
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            // The state is applied before subscribing and requesting, so GamesStatesModel starts
            // from local data even before any server reply arrives.
            HandleGamesStates();
            AddHandlers();
            RequestGamesData();
            RequestUniversalUserData();
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveHandlers();
        }

        private static void AddHandlers()
        {
            EventSharedModel.DataEvents.AddHandler<GamesData>(GamesDataHandler);
        }

        private static void RemoveHandlers()
        {
            EventSharedModel.DataEvents.RemoveHandler<GamesData>(GamesDataHandler);
        }

        private static void GamesDataHandler(GamesData data)
        {
            HandleGamesStates(data);
        }

        /// <summary>
        /// With no argument it uses the shared entry for the Games event data id. This way the
        /// enable path and the event path both end in GamesStatesModel.HandleGamesStates.
        /// </summary>
        private static void HandleGamesStates(GamesData data = null)
        {
            data ??= EventSharedModel.GetOrInitServer<GamesData>((int)EventDataId.Games);
            GamesStatesModel.HandleGamesStates(data);
        }

        private static void RequestGamesData()
        {
            CommunicationSystem.RequestSharedUntilSuccess<GamesData>((int)EventDataId.Games);
        }

        private static void RequestUniversalUserData()
        {
            CommunicationSystem.RequestUserUntilSuccess<UniversalServerUserData>(UsersModel.CurrentUserId);
        }
    }
}
