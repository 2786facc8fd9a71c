/*
 * Tracks whether the pointer is held down on this UI object and raises OnStateChanged when that
 * state changes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrinoNo.UILib.Components.Helpers
{
    [AddComponentMenu("PrinoNo/PressingHelper")]
    public class PressingHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public event Action OnStateChanged;

        public bool IsPressing { get; private set; }

        public void SetState(bool isPressing)
        {
            // Only a real change raises the event, so calling SetState with the current value does
            // nothing.
            if (IsPressing != isPressing)
            {
                IsPressing = isPressing;
                OnStateChanged?.Invoke();
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) => SetState(true);

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) => SetState(false);
    }
}
