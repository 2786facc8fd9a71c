/*
 * Turns the communication system's IsConnecting flag into a condition, routing each
 * connecting-state change event to the base class's UpdateStateImpl while handlers are attached.
 */
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.Core.Systems.Communication.Components
{
	public class ConnectingStateCondition : BaseConditionChecker
	{
		protected override void AddHandlersImpl() => CommunicationSystem.OnConnectingStateChanged += UpdateStateImpl;

		protected override void RemoveHandlersImpl() => CommunicationSystem.OnConnectingStateChanged -= UpdateStateImpl;

		protected override bool IsConditionRespected() => CommunicationSystem.IsConnecting;
	}
}
