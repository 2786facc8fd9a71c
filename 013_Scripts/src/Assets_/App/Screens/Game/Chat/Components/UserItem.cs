/*
 * A user row for building a channel. Set records the id, ticks the toggle and locks it for the own
 * user, and fills the name and info through BadgeUtil. The owner reads IsSelected to collect the
 * chosen users.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;

namespace CyveVik.App.Screens.Game.Chat.Components
{
    public class UserItem : MonoBehaviour
    {
        [SerializeField] private Toggle _toggleSelected;
        [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private TextMeshProUGUI _textInfo;
        [SerializeField] private LoadingHelper _loadingHelper;

        public int UserId { get; private set; }

        /// <summary>
        /// Reads the toggle at call time, so it reflects the user's current choice.
        /// </summary>
        public bool IsSelected => _toggleSelected.isOn;

        /// <summary>
        /// The user to choose for a channel; my own one is always chosen
        /// </summary>
        public void Set(int userId, bool isOwn)
        {
            UserId = userId;

            _toggleSelected.isOn = isOwn;
            // The own user stays ticked because the toggle cannot be changed.
            _toggleSelected.interactable = !isOwn;

            BadgeUtil.Set(userId, _textName, _textInfo, false, _loadingHelper);
        }
    }
}
