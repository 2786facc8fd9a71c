/*
 * Binds a toggle to the chat subscription for one channel, named by the subclass. When enabled,
 * the toggle shows ChatService's current subscription; switching it subscribes or unsubscribes.
 */
using CyveVik.Core.Services.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.SpecialChats.Components
{
    public abstract class BaseSpecialChatItem: MonoBehaviour
    {
        #region Inspector

        [Header("Support")]
        [SerializeField] private Toggle _toggle = default;

        #endregion

        #region Service methods

        protected abstract string GetChannelName();

        #endregion

        #region State

        private void OnEnable()
        {
            // The toggle is set before the listener is added, so syncing it to the current
            // subscription does not call Subscribe or UnsubscribeFrom.
            SetStartState();
            AddHandlers();
        }

        private void OnDisable()
        {
            // Removing the listener keeps repeated enables from adding it twice.
            RemoveHandlers();
        }
        #endregion

        #region Service methods

        private void SetStartState()
        {
            _toggle.isOn = ChatService.IsSubscribedTo(GetChannelName());
        }

        private void AddHandlers()
        {
            _toggle.onValueChanged.AddListener(ToggleHandler);
        }

        private void RemoveHandlers()
        {
            _toggle.onValueChanged.RemoveListener(ToggleHandler);
        }

        private void ToggleHandler(bool value)
        {
            if (value)
            {
                ChatService.Subscribe(GetChannelName());
            }
            else
            {
                ChatService.UnsubscribeFrom(GetChannelName());
            }
        }

        #endregion
    }
}
