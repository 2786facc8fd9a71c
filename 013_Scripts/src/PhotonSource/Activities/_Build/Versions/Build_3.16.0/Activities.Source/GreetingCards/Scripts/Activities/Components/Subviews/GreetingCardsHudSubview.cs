/*
 * Hides the top subview each time this HUD is enabled, then reveals it via StartWith when
 * GreetingCardsModel raises OnWantStartPreparing with a user id. The subscription to that static
 * event lasts only while the HUD is enabled.
 */
using UnityEngine;
using CyveVik.Activities.Modules.GreetingCards.Model;
using CyveVik.App.Screens.Common;

namespace CyveVik.Activities.Modules.GreetingCards.Subviews
{
	public class GreetingCardsHudSubview : BaseHudSubview
	{
		[SerializeField] private GreetingCardsTopSubview _greetingCardsTopSubview = default;

		protected override void OnEnable()
		{
			base.OnEnable();
			// The top subview starts hidden on every enable and stays hidden until a preparing
			// event arrives.
			_greetingCardsTopSubview.gameObject.SetActive(false);
			GreetingCardsModel.OnWantStartPreparing += WantStartPreparingHandler;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Unsubscribing here keeps the static event from calling into this HUD while it is
			// disabled or after it is destroyed.
			GreetingCardsModel.OnWantStartPreparing -= WantStartPreparingHandler;
		}

		private void WantStartPreparingHandler(int userId)
		{
			_greetingCardsTopSubview.StartWith(userId);
		}
	}
}
