using CyveVik.App.Modules.Character;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// When triggered, this entity seats the local character at _transformSitPosition; nothing
    /// happens when no local character exists.
    /// </summary>
    public class SeatEntity : BaseTriggeredEntity
    {
        [SerializeField] private Transform _transformSitPosition;
        

        protected override void HandleTriggerAction()
        {
            CharacterModule.GetMyLocalCharacter()?.TakeSeat(_transformSitPosition);
        }
    }
}
