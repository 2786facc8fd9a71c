/*
 * Seats the local character at the configured transform when triggered, or does nothing if there
 * is no local character.
 */
using UnityEngine;
using CyveVik.App.Modules.Character;

namespace CyveVik.Gamification.Entities.Triggered
{
    public class SeatEntity : BaseTriggeredEntity
    {
        [SerializeField]
        private Transform _transformSitPosition;

        protected override void HandleTriggerAction()
        {
            CharacterModule.GetMyLocalCharacter()?.TakeSeat(_transformSitPosition);
        }
    }
}
