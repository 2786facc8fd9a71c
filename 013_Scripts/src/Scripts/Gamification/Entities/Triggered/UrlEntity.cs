/*
 * Opens the configured URL in the native browser popup when triggered.
 */
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.Gamification.Entities.Triggered
{
    public class UrlEntity : BaseTriggeredEntity
    {
        [SerializeField]
        private string _urlToNavigate;

        protected override void HandleTriggerAction()
        {
            NativeBrowsing.ShowWith(_urlToNavigate);
        }
    }
}
