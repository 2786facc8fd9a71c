/*
 * HUD part that opens the greeting-card editor, passing on the target user id, whenever
 * GreetingCardsModule raises OnStartPreparingCard.
 */
using UnityEngine;
using CyveVik.App.Screens.Common;

namespace CyveVik.Gamification.Modules.GreetingCards.Subviews
{
    //--------------------------------------------------------------------------------------------------------------
    public class GreetingCardsHudSubview : BaseHudSubview
    {
        [SerializeField] private GreetingCardsTopSubview _greetingCardsTopSubview = default;
       
        //--------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            // The editor is closed each time the HUD is enabled, so it shows only after a request.
            // Unsubscribing in OnDisable keeps the static event from holding a disabled HUD.
            _greetingCardsTopSubview.gameObject.SetActive(false);
            GreetingCardsModule.OnStartPreparingCard += StartPreparingCardHandler;
        }
        //--------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            GreetingCardsModule.OnStartPreparingCard -= StartPreparingCardHandler;
        }
        //--------------------------------------------
        private void StartPreparingCardHandler(int userId)
        {
            _greetingCardsTopSubview.StartWith(userId); 
        }
    }
}
