using CyveVik.App.Modules.Character;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Components.DataHolders;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using PrinoNo.EnumLib.Model.Interfaces;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// When triggered, this entity teleports the local character to the NavigationSystem location
    /// with _locationId.
    /// </summary>
    public class TeleportEntity : BaseTriggeredEntity, IWithEnumWhoReacts
    {
        [LocationEnum]
        [SerializeField] private int _locationId = 1;
        

        protected override void HandleTriggerAction()
        {
            CharacterModule.TeleportMe(NavigationSystem.GetLocation(_locationId));
        }

        void IWithEnumWhoReacts.ReactOnEnumChanged()
        {
            // Whenever the enum value is reported changed, the game object is renamed after the
            // chosen location.
            gameObject.name = LocationHolder.GetNameFor(_locationId);
        }
    }
}
