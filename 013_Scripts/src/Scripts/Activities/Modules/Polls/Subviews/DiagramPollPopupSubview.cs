/*
 * Question poll for diagrams that never shows a result screen; when finished, it sends the
 * player's answer to the first question, together with the poll's activity id, as session user
 * data.
 */
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class DiagramPollPopupSubview : BaseQuestionsPopupSubview
    {
        protected override bool ToShowResult => false;
        protected override bool ToSendResult => true;

        public void StartWith(QuestionsPollData questionsPollData)
        {
            BaseStart(questionsPollData);
        }

        protected override void SendResult()
        {
            base.SendResult();
            // BaseStart compares the session's ActivityStartId with a poll's id before it shows
            // the popup.
            SessionUserData.Data.ActivityStartId = ActivityStartId;
            SessionUserData.Data.IntArray = AnswersCollection[0].Answers;
            CommunicationSystem.SendSessionUser(SessionUserData, VolatileLevel.NearbyRooms, true, true, null);
        }
    }
}
