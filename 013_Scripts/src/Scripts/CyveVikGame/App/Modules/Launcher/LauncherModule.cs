/*
 * Runs the launch: a coroutine downloads the launching data, checks the app version against it and
 * then loads the cached user, raising an event at each outcome. PrepareLaunchEvent later turns the
 * signed-in user and a chosen event into a StartEventObject and hands it to the shared and users
 * models.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using CyveVik.App.Modules.Launcher.Model.Data;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Modules.Localization;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Server.Model.Data;
using PrinoNo.AssFramework.Core.Modules;

namespace CyveVik.App.Modules.Launcher
{
    /// <summary>
    /// Loads the launching data from the CDN and the cached user, and prepares the launch of an event
    /// </summary>
    public class LauncherModule : BaseMonoModule<LauncherModule>
    {
        public static event Action OnLaunchingAndUserLoaded = () => { };
        public static event Action OnNetworkFail = () => { };
        public static event Action OnNeedUpdateApp = () => { };

        /// <summary>
        /// Starts empty, so IsAppActual holds until data is loaded.
        /// </summary>
        public static LaunchingData LaunchingData { get; private set; } = new LaunchingData();

        /// <summary>
        /// Compared as System.Version, so "1.2.0" is older than "1.10" (minor 2 against 10); a
        /// version string that does not parse makes Version.Parse throw.
        /// </summary>
        public static bool IsAppActual => string.IsNullOrEmpty(LaunchingData.Version) ||
            Version.Parse(Values.AppVersion) >= Version.Parse(LaunchingData.Version);

        /// <summary>
        /// Each call starts a new coroutine and a new request; RestoreLaunching does the same.
        /// </summary>
        public static void Launch() => Instance.StartCoroutine(LaunchCoroutine());

        public static void RestoreLaunching() => Launch();

        public static void PrepareLaunchEvent(GlobalEventData eventData)
        {
            var user = AuthService.User;
            var customData = eventData.CustomData ?? new EventCustomData();
            // The user's entry for this event is matched by FirestoreDocId; with none, the roles
            // mask falls back to 0.
            var userEventData = user.UserEventData.FirstOrDefault(e => e.FirestoreDocId == eventData.FirestoreDocId);
            var startEventObject = ScriptableObject.CreateInstance<StartEventObject>();

            // Guest users get Values.RandomUserId instead of their own id; the same id goes to
            // UsersModel below.
            startEventObject._userId = user.IsGuestUser ? Values.RandomUserId : user.PhotonUserId;
            startEventObject._userName = user.DisplayName;
            startEventObject._userPosition = user.Position;
            startEventObject._userCompany = user.Company;
            startEventObject._userPhotoUrl = user.PhotoUrl;
            startEventObject._userPlayerRolesMask = userEventData?.PlayerRolesMask ?? 0;
            startEventObject._userEmail = user.Email;
            startEventObject._eventId = eventData.EventId;
            startEventObject._eventLocalizationNames = customData.LocalizationNames;
            startEventObject._dependenciesObjectAddress = customData.DependenciesObjectAddress;
            startEventObject._localizationAddress = customData.LocalizationAddress;
            startEventObject._characterAssetsAddress = customData.CharacterAssetsAddress;
            startEventObject._preparingSceneAddress = customData.PreparingSceneAddress;
            startEventObject._gameSceneAddress = customData.GameSceneAddress;
            startEventObject._eventVersion = customData.EventVersion;
            startEventObject._localizationLanguage = LocalizationModule.CurrentLocalizationId;
            startEventObject._localizations = LaunchingData.Localizations;

            SharedModel.PrepareEventWith(startEventObject);
            UsersModel.PrepareCurrent(startEventObject._userId, startEventObject._userPlayerRolesMask);
        }

        private static IEnumerator LaunchCoroutine()
        {
            var request = UnityWebRequest.Get(Urls.LaunchingDataUrl);
            yield return request.SendWebRequest();

            // On failure the previous LaunchingData is kept and no user is loaded.
            if (request.result != UnityWebRequest.Result.Success)
            {
                OnNetworkFail.Invoke();
                yield break;
            }

            LaunchingData = JsonUtility.FromJson<LaunchingData>(request.downloadHandler.text);
            // An outdated app raises OnNeedUpdateApp, but the launch still goes on to load the
            // user.
            if (!IsAppActual)
            {
                OnNeedUpdateApp.Invoke();
            }

            // The loaded user is not passed on; listeners read it from AuthService.User, which
            // GetCachedUser sets first.
            AuthService.GetCachedUser(_ => OnLaunchingAndUserLoaded.Invoke());
        }
    }
}
