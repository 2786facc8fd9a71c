using System;
using UnityEngine;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    /// <summary>
    /// The player roles of the user chosen in the players' list, to toggle
    /// </summary>
    public class SelectedUserRolesList : MonoBehaviour
    {
        public event Action<int, long> OnPlayerItemUpdated = (userId, roleMask) => { };

        public void Show(int userId, long roleMask)
        {
            gameObject.SetActive(true);

            // FILL: list a toggle for each player role (PlayerRoleEnumAttribute) set from roleMask; toggling one sends
            // the user a PlayerRoleCommandData with the new mask (ChatService.SendHiddenPrivate, as
            // PlayerRoleToggleItem does) and tells OnPlayerItemUpdated(userId, newMask)
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
