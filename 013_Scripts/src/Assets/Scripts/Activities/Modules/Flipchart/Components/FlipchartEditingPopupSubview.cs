using UnityEngine;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.App.Screens.Common;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    /// <summary> The popup in which the team edits the flipchart: cards moved between the sides, the results counted </summary>
    public class FlipchartEditingPopupSubview
        : BasePopupSubview
    {
        public void Initialize(int activityId, FlipchartBaseSettingsData settings, int teamRoleId, FlipchartCard[] leftCards,
            FlipchartCard[] rightCards, string question, Sprite[] spritesBackground, bool needToReset)
        {
            // FILL: show the question and the cards of both sides (left and right as given, or as the room's
            // FlipchartRealtimeCardsStatusData places them unless needToReset), let the team's leader (settings.LeaderRoleId)
            // move cards between the zones and pick a background from spritesBackground, send each change to the room
            // (CommunicationSystem.SendSessionRoom with FlipchartRealtimeCardsStatusData) and, when settings.NeedToCountResults,
            // store the results with FlipchartResultsModel.UpdateResults(teamRoleId, activityId, ...).
        }
    }
}
