/*
 * Teleports the local character to a navigation location chosen by id when triggered. Its
 * GameObject is renamed after that location whenever the enum value changes.
 */
using UnityEngine;
using CyveVik.App.Modules.Character;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Components.DataHolders;
using CyveVik.Core.Systems.Navigation.Model.EnumAttributes;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Entities.Triggered
{
    public class TeleportEntity : BaseTriggeredEntity, IWithEnumWhoReacts
    {
        [LocationEnum]
        [SerializeField]
        private int _locationId = 1;

        void IWithEnumWhoReacts.ReactOnEnumChanged()
        {
            // Naming the object after the location makes the chosen target visible in the
            // hierarchy.
            name = LocationHolder.GetNameFor(_locationId);
        }

        protected override void HandleTriggerAction()
        {
            CharacterModule.TeleportMe(NavigationSystem.GetLocation(_locationId));
        }
    }
}
