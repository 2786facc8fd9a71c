/*
 * Scoreboard settings item for contest settings. Send posts Data to the server through
 * CommunicationSystem, with Debug.LogException as the error callback. SetUiFromData leaves the UI
 * unchanged.
 */
using System;
using UnityEngine;
using CyveVik.Activities.Model;
using CyveVik.Activities.Modules.Questions.Model.Data;
using CyveVik.Activities.Screens.Subviews.Activities.Items;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class ContestSettingsItem : BaseScoreboardSettingsItem<ContestSettingsData>
	{
		protected override void Send(Action onSuccess)
		{
			CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException, true);
		}

		protected override void SetUiFromData()
		{
		}
	}
}
