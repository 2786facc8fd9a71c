/*
 * Keeps the activities state model in step with the shared ActivitiesData while this module is
 * enabled. On enable it first applies the data already held in SharedModel, then subscribes to
 * later ActivitiesData updates. It then requests activities data and the current user's universal
 * data until each succeeds, and starts a polling coroutine. On disable it unsubscribes and stops
 * the coroutine. The coroutine handle is static and runs on the LatentMonoSingleton instance, so
 * starting and stopping must both go through that same instance.
 */
using System.Collections;
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules
{
  public class CoreActivitiesModule : BaseActivitiesModule<CoreActivitiesModule>
  {
    #region Static fields
    /// <summary>
    /// Static, so only one polling coroutine is tracked at a time. A second start without a stop in
    /// between overwrites the handle to the first one.
    /// </summary>
    private static Coroutine _coroutineRequestActivitiesData;
    #endregion

    #region Static properties
    private static EventSettingsData EventSettings => SharedModel.EventSettings;
    #endregion

    #region Protected methods
    protected override void OnEnable()
    {
      base.OnEnable();

      // Runs before the handler is added, so the current cached state is applied once even if no
      // update event ever arrives.
      HandleGamesStates();

      AddHandlers();

      RequestActivitiesData();
      RequestUniversalUserData();
      StartRequestActivitiesData();
    }

    protected override void OnDisable()
    {
      base.OnDisable();

      RemoveHandlers();

      StopRequestActivitiesData();
    }
    #endregion

    #region Private static methods
    #region handlers
    private static void AddHandlers()
    {
      SharedModel.DataEvents.AddHandler<ActivitiesData>(GamesDataHandler);
    }

    private static void RemoveHandlers()
    {
      SharedModel.DataEvents.RemoveHandler<ActivitiesData>(GamesDataHandler);
    }
    #endregion

    #region events
    private static void GamesDataHandler(ActivitiesData data)
    {
      HandleGamesStates(data);
    }
    #endregion

    #region activities
    private static void HandleGamesStates(ActivitiesData data = null)
    {
      // A null argument comes only from OnEnable. The event path always passes the received data.
      if (data == null)
        data = SharedModel.GetOrInitServer<ActivitiesData>(Core.Constants.DataIds.Activities);

      ActivitiesStatesModel.HandleActivitiesStates(data);
    }
    #endregion

    #region request
    private static void RequestActivitiesData()
    {
      CommunicationSystem.RequestSharedUntilSuccess<ActivitiesData>(Core.Constants.DataIds.Activities);
    }

    private static void RequestUniversalUserData()
    {
      CommunicationSystem.RequestUserUntilSuccess<UniversalServerUserData>(UsersModel.CurrentUserId, Core.Constants.DataIds.Universal);
    }

    private static void StartRequestActivitiesData()
    {
      _coroutineRequestActivitiesData = LatentMonoSingleton<CoreActivitiesModule>.Instance.
        StartCoroutine(RequestActivitiesDataCoroutine());
    }

    private static void StopRequestActivitiesData()
    {
      // Stops through the same singleton instance that StartCoroutine used. Stopping through a
      // different MonoBehaviour would not halt it.
      CoroutinesUtil.StopIfNotNull(ref _coroutineRequestActivitiesData, LatentMonoSingleton<CoreActivitiesModule>.Instance);
    }

    private static IEnumerator RequestActivitiesDataCoroutine()
    {
      while (true)
      {
        // The wait comes first, so the first periodic request happens one interval after enable,
        // not immediately. The interval, in seconds, is read again on each pass, so a change in
        // event settings takes effect on the next cycle.
        yield return new WaitForSeconds(EventSettings.RequestServerDataInterval);

        ServerService.RequestEventSharedData<ActivitiesData>(SharedModel.EventId, Core.Constants.DataIds.Activities,
          SharedModel.Handle);
      }
    }
    #endregion
    #endregion
  }
}
