using UnityEngine;
using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game.Admin.Subviews
{
    /// <summary>
    /// A subview of the admin screen that sends data: it shows that it is sending, then that it was sent
    /// </summary>
    public abstract class BaseAdminSubview : BaseSubview
    {
        [SerializeField] private GameObject _gameObjectSending;
        [SerializeField] private GameObject _gameObjectSent;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Both indicators are reset on every open, so a previous send's state does not show.
            _gameObjectSending.SetActive(false);
            _gameObjectSent.SetActive(false);
        }

        protected void SetStateAsSending()
        {
            // Each setter turns the other indicator off first, so sending and sent never show
            // together through these methods.
            _gameObjectSent.SetActive(false);
            _gameObjectSending.SetActive(true);
        }

        protected void SetStateAsSent()
        {
            _gameObjectSending.SetActive(false);
            _gameObjectSent.SetActive(true);
        }
    }
}
