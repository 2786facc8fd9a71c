/*
 * Base for the popups shown while waiting for another user's answer. Show stores that user's id
 * and activates the popup, which starts the countdown in the base class. Subclasses hook
 * HandleAccepted and HandleRejected to CommunicationSystem events. Either one closes the popup
 * only when the event's id matches the stored one. So the popup closes on the first matching
 * answer or when time runs out.
 */
namespace CyveVik.App.Screens.Game.Popups.Voice.Waiting
{
    public abstract class BaseWaitingPopupSubview : BaseVoicePopupSubview
    {
        private int _otherUserId;
        
        public void Show(int otherUserId)
        {
            _otherUserId = otherUserId;
            
            gameObject.SetActive(true);
        }

        #region Processing close actions

        /// <summary>
        /// Empty override, so no key input is handled while waiting.
        /// </summary>
        protected override void ProcessKeysInput()
        {
           //Do nothing
        }
        
        protected void HandleAccepted(int otherUserId)
        {
            HandleWith(otherUserId);
        }
        
        protected void HandleRejected(int otherUserId)
        {
            HandleWith(otherUserId);
        }
        
        /// <summary>
        /// Answers about any other user are ignored. For example, with 7 stored, an event for 9
        /// leaves the popup open, and one for 7 hides it.
        /// </summary>
        private void HandleWith(int otherUserId)
        {
            if (otherUserId == _otherUserId)
            {
               Hide();
            }
        }
        #endregion
    }
}
