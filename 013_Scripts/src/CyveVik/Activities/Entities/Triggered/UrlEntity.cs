using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// When triggered, this entity opens _urlToNavigate through the NativeBrowsing popup.
    /// </summary>
    public class UrlEntity : BaseTriggeredEntity
    {
        [SerializeField] private string _urlToNavigate;
        

        protected override void HandleTriggerAction()
        {
            NativeBrowsing.Show(_urlToNavigate);
        }
    }
}
