/*
 * Detail panel for one event. Show fills the name, date and description from the event's custom
 * data and activates the panel, and the close button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.App.Screens.Launching.Events.Subviews
{
    public class AboutEventSubview : BaseSubview
    {
        [SerializeField] private Button _buttonClose = default;
        [SerializeField] private BaseTextLocalizer _textName = default;
        [SerializeField] private BaseTextLocalizer _textDate = default;
        [SerializeField] private BaseTextLocalizer _textAbout = default;

        public void Show(GlobalEventData eventData)
        {
            // With no CustomData, the texts are left as they were, so the panel shows whatever was
            // last set on it.
            if (eventData.CustomData != null)
            {
                BaseTextLocalizer.AddLocalizationAndChangeId(_textName, eventData.CustomData.LocalizationNames);
                BaseTextLocalizer.AddLocalizationAndChangeId(_textDate, eventData.CustomData.LocalizationDates);
                BaseTextLocalizer.AddLocalizationAndChangeId(_textAbout, eventData.CustomData.LocalizationAbouts);
            }
            
            gameObject.SetActive(true);
        }
        
        protected override void Awake()
        {
            // The base Awake runs first, then the close button is wired to Hide.
            base.Awake();
            _buttonClose.onClick.AddListener(Hide);
        }
    }
}
