/*
 * Gets a Facebook avatar url in standalone builds by opening a web page and then polling the
 * database until a url appears there. LaunchGettingOfFacebookAvatar stops any earlier poll, opens
 * the page with the escaped user id and name, and runs PollAvatar as a coroutine on the singleton.
 * _polling holds that coroutine so CancelProcessingOperation can stop it. Unless it is cancelled,
 * each poll ends with one OnCompleted call: NewPhotoUrl with the url, or Failed after the window.
 */
using System;
using System.Collections;
using UnityEngine;
using CyveVik.Core.Constants;
using CyveVik.Core.Services.Firestore;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Core.Services.Server.Model.Data;
using PrinoNo.AssFramework.Core.Services;

namespace CyveVik.Core.Services.Auth
{
    /// <summary>
    /// Standalone builds get the Facebook avatar through the browser: the page signs the user in on Facebook
    /// and puts the avatar url into the database, which the service polls
    /// </summary>
    public class StandaloneFacebookAvatarService : BaseMonoService<StandaloneFacebookAvatarService>
    {
        public enum ResultType
        {
            NewPhotoUrl,
            Failed
        }

        private const float PollingInterval = 1f;
        private const float PollingDuration = 120f;

        public static event Action<ResultType, string> OnCompleted = (result, payload) => { };

        private readonly IDatabaseUserService _database = new FirestoreService();
        private Coroutine _polling;

        public static void LaunchGettingOfFacebookAvatar(string userId, string name)
        {
            CancelProcessingOperation();
            Application.OpenURL(string.Format(Urls.FacebookAvatarPage, Uri.EscapeDataString(userId), Uri.EscapeDataString(name ?? "")));
            Instance._polling = Instance.StartCoroutine(Instance.PollAvatar(userId));
        }

        public static void CancelProcessingOperation()
        {
            if (Instance._polling != null)
            {
                Instance.StopCoroutine(Instance._polling);
                Instance._polling = null;
            }
        }

        private IEnumerator PollAvatar(string userId)
        {
            // With 1-second waits this makes at most about 120 requests, counted in scaled game
            // time.
            for (var endTime = Time.time + PollingDuration; Time.time < endTime;)
            {
                yield return new WaitForSeconds(PollingInterval);

                var request = _database.GetFbAvatarData(userId);
                yield return new WaitUntil(() => request.IsCompleted);

                // A failed request counts as no url yet, so the loop keeps polling instead of
                // stopping.
                FbAvatarData avatarData = request.IsFaulted ? null : request.Result;
                if (!string.IsNullOrEmpty(avatarData?.Url))
                {
                    // The stored data is removed once read, so a later launch for this user does
                    // not find the old url at once.
                    _database.DeleteDbAvatarData(userId);
                    // Cleared before the event, so a handler that launches again does not stop
                    // this finishing coroutine through CancelProcessingOperation.
                    _polling = null;
                    OnCompleted.Invoke(ResultType.NewPhotoUrl, avatarData.Url);
                    yield break;
                }
            }

            _polling = null;
            OnCompleted.Invoke(ResultType.Failed, null);
        }
    }
}
