/*
 * Player button that, when clicked, hides the enclosing other-user panel if there is one and asks
 * the greeting cards model to start preparing a card for the button's user.
 */
using CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser;
using CyveVik.Core.Components.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyveVik.Activities.Modules.GreetingCards.Model;

namespace CyveVik.Activities.Modules.GreetingCards.Components.Items
{
    public class GreetingCardsButtonItem : BasePlayerButtonItem
    {
        protected override void HandleClick()
        {
            HideOtherUserTopSubview();
            GreetingCardsModel.DispatchWantStartPreparing(GetUserId());
        }

        private void HideOtherUserTopSubview()
        {
            var subview = GetComponentInParent<OtherUserTopSubview>();
            if (subview != null)
                subview.gameObject.SetActive(false);
        }
    }
}
