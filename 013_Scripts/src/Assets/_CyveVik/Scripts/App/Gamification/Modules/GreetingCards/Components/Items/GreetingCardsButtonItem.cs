/*
 * Player button that, on click, closes the enclosing OtherUserTopSubview if one exists. It then
 * asks GreetingCardsModule to start preparing a card for this button's user, and the module's
 * OnStartPreparingCard event makes GreetingCardsHudSubview open the card editor.
 */
using UnityEngine;
using CyveVik.Core.Components.Items;
using CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser;

namespace CyveVik.Gamification.Modules.GreetingCards.Components.Items
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardsButtonItem : BasePlayerButtonItem
    {
        //--------------------------------------------
        protected override void HandleClick()
        {
            HideOtherUserTopSubview();
            GreetingCardsModule.StartPreparingCardFor(GetUserId());
        }
        
        //--------------------------------------------
        private void HideOtherUserTopSubview()
        {
            var otherUserTopSubview = GetComponentInParent<OtherUserTopSubview>();
            if (otherUserTopSubview != null)
            {
                otherUserTopSubview.gameObject.SetActive(false);
            }
        }
    }
}
