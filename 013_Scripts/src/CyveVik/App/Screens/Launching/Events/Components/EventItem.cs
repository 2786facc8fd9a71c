/*
 * One entry in the events list. InitWith takes a GlobalEventData, copies the id, localized name
 * and photo URL from it, and then loads the name and photo and activates the entry. The About
 * button and the two Go buttons raise OnWantAbout or OnWantGo with the stored event data. The
 * owning screen subscribes to these events and decides what happens next.
 */
using System;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Modules.Loadings.Components;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.App.Screens.Launching.Events.Components
{
    public class EventItem : MonoBehaviour
    {
        [SerializeField] private LoadingHelper _loadingHelper = default;
        [SerializeField] private BaseTextLocalizer _textName = default;
        [SerializeField] private Button _buttonAbout = default;
        [SerializeField] private Button _buttonGo = default;
        [SerializeField] private Button _buttonGoBig = default;

        /// <summary>
        /// Reads the stored event data, so it needs InitWith to have run first.
        /// </summary>
        public bool IsPrivate => _eventData.IsPrivate;
        
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber does
        /// nothing.
        /// </summary>
        public event Action<GlobalEventData> OnWantAbout = _ => { };
        public event Action<GlobalEventData> OnWantGo = _ => { };
        
        private GlobalEventData _eventData;
        
        private string _localizationNames;
        private string _photoUrl;
        private int _eventId;

        /// <summary>
        /// Must be called before the buttons are used or IsPrivate is read, since both rely on
        /// _eventData.
        /// </summary>
        public void InitWith(GlobalEventData eventData)
        {
            _eventData = eventData;
            
            _eventId = eventData.EventId;
            // With no CustomData, the names and photo URL become null and are passed on as null.
            _localizationNames = eventData.CustomData?.LocalizationNames;
            _photoUrl = eventData.CustomData?.PhotoUrl;
            
            UpdateEventView();
        }
        
        #region Inited from here

        private void Awake()
        {
           _buttonAbout.onClick.AddListener(AboutClickHandler);
           // Both Go buttons lead to the same handler and raise the same event.
           _buttonGo.onClick.AddListener(HandleGo);
           _buttonGoBig.onClick.AddListener(HandleGo);
        }
        #endregion

        #region Handlers
        
        private void AboutClickHandler()
        {
            OnWantAbout?.Invoke(_eventData);
        }
        
        private void HandleGo()
        {
            OnWantGo?.Invoke(_eventData);
        }
        
        #endregion
      
        #region Update event view

        private void UpdateEventView()
        {
            BaseTextLocalizer.AddLocalizationAndChangeId(_textName, _localizationNames);
            
            UpdatePhoto();
            
            // The entry is made visible only after its name and photo have been set.
            gameObject.SetActive(true);
        }
        #endregion
        
        #region Photo logic
        
        private void UpdatePhoto()
        {
            // Prefixes the id with "e", so event 42 becomes "e42"; the profile screen uses "u" for
            // user photos, which keeps the two kinds of id apart.
            var photoId = "e" + _eventId;
            _loadingHelper.Set(photoId, _photoUrl);
        }

        #endregion
    }
}
