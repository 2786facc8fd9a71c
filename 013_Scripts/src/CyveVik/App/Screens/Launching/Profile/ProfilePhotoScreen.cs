/*
 * Launcher screen for the user's profile photo. When Facebook is disabled, enabling it jumps
 * straight to the events screen. Otherwise it loads the current photo and listens for user updates
 * and Facebook avatar results. Getting a photo from Facebook turns the returned URL into a
 * user-info update. The OnUserUpdated subscription then reloads the picture. Disabling the screen
 * removes both subscriptions and cancels any avatar request still running.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Modules.Launcher;
using CyveVik.App.Screens.Launching.Events;
using CyveVik.App.Screens.Launching.Welcome;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Auth.Data;

namespace CyveVik.App.Screens.Launching.Profile
{
    public class ProfilePhotoScreen : BaseLaunchingScreen
    {
        [SerializeField] private Button _buttonBack = default;
        [SerializeField] private Button _buttonNext = default;
        [SerializeField] private Button _buttonNextNavigator = default;
        [SerializeField] private Button _buttonAddFromFb = default;
        [SerializeField] private LoadingHelper _loadingHelper = default;
        
        #region Inited from here
        
        private void Awake()
        {
            _buttonBack.onClick.AddListener(BackHandler);
            _buttonNext.onClick.AddListener(NextHandler);
            _buttonNextNavigator.onClick.AddListener(NextHandler);
            _buttonAddFromFb.onClick.AddListener(AddFromFbHandler);
        }

        #endregion

        #region OnEnable/OnDisable

        private void OnEnable()
        {
            // With Facebook disabled, nothing is subscribed and the screen forwards at once.
            if (LauncherModule.LaunchingData.DisableFb)
            {
                GoNext();
            }
            else
            {
                UpdatePhoto();
                AddHandlers();
            }
        }
        
        private void OnDisable()
        {
            // Also runs after the Facebook-disabled shortcut; removing handlers that were never
            // added has no effect.
            RemoveHandlers();
        }

        #endregion

        #region Handlers
        
        private void AddHandlers()
        {
            AuthService.OnUserUpdated += UpdatePhoto;
            StandaloneFacebookAvatarService.OnCompleted += StandaloneFacebookAvatarServiceHandler;
        }
        
        private void RemoveHandlers()
        {
            AuthService.OnUserUpdated -= UpdatePhoto;
            StandaloneFacebookAvatarService.OnCompleted -= StandaloneFacebookAvatarServiceHandler;
            // Cancels the pending avatar request, so a result cannot arrive for a screen that has
            // been left.
            StandaloneFacebookAvatarService.CancelProcessingOperation();
        }

        #endregion
        
        #region Button handlers
        
        private void BackHandler()
        {
            // Signs out before going back, so the welcome screen starts with no user.
            AuthService.SignOut();
            Go<WelcomeScreen>();
        }

        private void NextHandler()
        {
            GoNext();
        }
        
        private void GoNext()
        {
            Go<EventsScreen>();
        }
        
        #endregion

        #region Update photo
        
        private void UpdatePhoto()
        {
            // For example, user 7 gives the id "u7", kept apart from the "e" ids used for event
            // photos.
            var photoId = "u" + AuthService.User.UserId;
            var photoUrl = AuthService.User.PhotoUrl;
            
            // Hides the current picture before asking for the new one.
            _loadingHelper.HidePhoto();
            _loadingHelper.Set(photoId, photoUrl);
        }
        
        #endregion
        
        #region Processing facebook photo actions
        
        private static void AddFromFbHandler()
        {
            StandaloneFacebookAvatarService.LaunchGettingOfFacebookAvatar(AuthService.User.UserId, AuthService.User.DisplayName);
        }

        /// <summary>
        /// Only a NewPhotoUrl result is used, with the payload as the URL; all other result types
        /// are ignored.
        /// </summary>
        private static void StandaloneFacebookAvatarServiceHandler(StandaloneFacebookAvatarService.ResultType result, string payload)
        {
            if (result == StandaloneFacebookAvatarService.ResultType.NewPhotoUrl)
            {
                GetPhotoFromFacebookHandler(payload);
            }
        }
        
        /// <summary>
        /// Changes only the stored user info; the view is refreshed through the OnUserUpdated
        /// subscription made in AddHandlers.
        /// </summary>
        private static void GetPhotoFromFacebookHandler(string photoUrl)
        {
            var avatarUserData = new UserInfoDataBuilder().SetPhotoUrl(photoUrl);
            AuthService.UpdateUserInfo(avatarUserData);
        }
        
        #endregion
    }
}
