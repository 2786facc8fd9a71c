/*
 * Binds a toggle to a subscription on a chat channel whose name each subclass supplies: turning
 * the toggle on subscribes, and turning it off unsubscribes.
 */
using CyveVik.Core.Services.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Gamification.Modules.SpecialChats.Components
{
    public abstract class BaseSpecialChatItem : MonoBehaviour
    {
        [SerializeField]
        private Toggle _toggle;

        private void OnEnable()
        {
            // On each enable the toggle is set from the current subscription before the listener
            // is attached, so this sync does not itself call Subscribe or UnsubscribeFrom.
            SetStartState();
            AddHandlers();
        }

        private void OnDisable()
        {
            RemoveHandlers();
        }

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
            if (value) ChatService.Subscribe(GetChannelName());
            else ChatService.UnsubscribeFrom(GetChannelName());
        }

        protected abstract string GetChannelName();
    }
}
