/*
 * Diagram variant of the question popup. It closes when done instead of showing a score, and it
 * stores the first question's chosen answer indexes and the poll's activity id in the session user
 * data and sends it.
 */
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Subviews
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
            // Saving this id is what makes BaseStart skip reopening the same poll later in the
            // session.
            SessionUserData.Data.LastActivityId = LastActivityId;
            SessionUserData.Data.IntArray = AnswersCollection[0].Answers;
            CommunicationSystem.SendSessionUser(SessionUserData, VolatileLevel.NearbyRooms, true, true);
        }
    }
}
