/*
 * Launcher screen that lists the events available to the user. Each time it is enabled, it sets
 * the back button label, hides the filter toggles and asks ServerService for events. The reply
 * creates one EventItem per event and then applies the toggle filter. Disabling the screen
 * destroys all items, so the list is rebuilt on every visit. The back button leads to the welcome
 * or profile screen depending on guest status and the Facebook flag. Choosing an event starts it
 * only when the app is up to date.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Apps;
using CyveVik.App.Apps.Launching;
using CyveVik.App.Modules.Launcher;
using CyveVik.App.Screens.Launching.Events.Components;
using CyveVik.App.Screens.Launching.Events.Subviews;
using CyveVik.App.Screens.Launching.Profile;
using CyveVik.App.Screens.Launching.Welcome;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Services.Server.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Launching.Events
{
    public class EventsScreen : BaseLaunchingScreen
    {
        [SerializeField] private Button _buttonBack = default;
        [SerializeField] private TextMeshProLocalizer _textBack = default;
        /// <summary>
        /// Parent object of the two filter toggles; it is shown only when both private and
        /// non-private events exist.
        /// </summary>
        [SerializeField] private GameObject _toggles = default;
        [SerializeField] private Toggle _toggleEvents = default;
        [SerializeField] private Toggle _toggleDemo = default;

        [SerializeField] private EventItem _eventItemPrefab = default;
        [SerializeField] private Transform _transformItemsContainer = default;

        [SerializeField] private AboutEventSubview _aboutEventSubview = default;

        private bool DisableFb => LauncherModule.LaunchingData.DisableFb;

        /// <summary>
        /// Every item created since the screen was last enabled; ClearItems empties it on disable.
        /// </summary>
        private readonly List<EventItem> _eventItems = new List<EventItem>();
        
        #region Inited from here
        
        private void Awake()
        {
            _toggleEvents.onValueChanged.AddListener(_ => HandleToggles());
            _toggleDemo.onValueChanged.AddListener(_ => HandleToggles());
            _buttonBack.onClick.AddListener(HandleBack);
        }
        
        #endregion
        
        #region OnEnable/OnDisable Channels

        private void OnEnable()
        {          
            // Guests, or anyone when Facebook is disabled, see "Back"; everyone else sees
            // "Profile", which matches where HandleBack goes.
            _textBack.ChangeId(AuthService.User.IsGuestUser || DisableFb ? "Back" : "Profile");
            // Toggles stay hidden until the event list arrives and HandleToggles decides.
            GameObjectUtil.ChangeStateIfNeed(_toggles, false);
            RequestAvailableEvents();
        }
        
        private void OnDisable()
        {
            ClearItems();
        }
        
        #endregion

        #region Handlers
        
        private void HandleBack()
        {
            // Guests and users with Facebook disabled go to the welcome screen. A signed-in
            // non-guest is signed out first; guests are not.
            if (AuthService.User.IsGuestUser || DisableFb)
            {
                if (!AuthService.User.IsGuestUser)
                {
                    AuthService.SignOut();
                }
                Go<WelcomeScreen>();
            }
            else
            {
                Go<ProfilePhotoScreen>();
            }
        }

        /// <summary>
        /// Filters only when both kinds of event exist. For example, with 2 private and 3 public
        /// items and the events toggle on, the 2 private ones are shown and the 3 public ones are
        /// hidden. With only one kind, the toggles are hidden and the items keep their state.
        /// </summary>
        private void HandleToggles()
        {
            var invertHave = _eventItems.Exists(i => i.IsPrivate);
            var commonHave = _eventItems.Exists(i => !i.IsPrivate);
            var needToggles = invertHave && commonHave;
            // The events toggle being on selects private events; off selects the rest.
            var isPrivateSelected = _toggleEvents.isOn;

            GameObjectUtil.ChangeStateIfNeed(_toggles, needToggles);
            if (needToggles)
            {
                _eventItems.ForEach(i => i.gameObject.SetActive(i.IsPrivate == isPrivateSelected));
            }
        }
        #endregion

        #region Data handling
        
        private void RequestAvailableEvents()
        {
            ServerService.RequestAvailableForUserEvents(AddEvents);
        }
        
        /// <summary>
        /// Callback for the server request; it runs the filter right after adding, so new items
        /// follow the current toggle choice.
        /// </summary>
        private void AddEvents(IReadOnlyList<GlobalEventData> events)
        {
            AddItems(events);
            HandleToggles();
        }
        
        #endregion
        
        #region Items controlling

        private void AddItems(IEnumerable<GlobalEventData> events)
        {
            foreach (var e in events)
            {
                AddItem(e);
            }
        }

        private void AddItem(GlobalEventData eventData)
        {
            // Each item is created under the list container and shows itself in InitWith.
            var item = Instantiate(_eventItemPrefab, _transformItemsContainer);
            item.InitWith(eventData);
            
            // The handlers are attached to the item, so they are destroyed with it in ClearItems.
            item.OnWantAbout += _aboutEventSubview.Show;
            item.OnWantGo += WantGoHandler;
            
            _eventItems.Add(item);
        }
        
        private void ClearItems()
        {
            // Destroys the item objects before clearing the list, so no entry outlives the screen
            // being disabled.
            _eventItems.ForEach(e => Destroy(e.gameObject));
            _eventItems.Clear();
        }

        #endregion

        #region Processing of "go" actions
        
        /// <summary>
        /// When LauncherModule reports the app as current, the chosen event is prepared and the
        /// launching app is finished. Otherwise only the need-update popup is shown.
        /// </summary>
        private static void WantGoHandler(GlobalEventData eventData)
        {
            if (LauncherModule.IsAppActual)
            {
                LauncherModule.PrepareLaunchEvent(eventData);
                BaseRelaunchApp<LaunchingApp>.FinishApp();
            }
            else
            {
                ShowNeedUpdatePopup();
            }                        
        }
        #endregion
    }
}
