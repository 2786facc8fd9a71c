/*
 * Runs a scored questions poll, shows the score and stores it with the elapsed time in the session
 * user data for nearby rooms.
 */
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class TablePollPopupSubview : BaseQuestionsPopupSubview
    {
        /// <summary>
        /// Format string whose {0} receives ResultScore.
        /// </summary>
        [SerializeField] private string _result = "Вітаємо! Ваш результат:\n<color=#FF8A00><size=150><b>{0}</b></size></color>";
        
        protected override bool ToShowResult => true;
        
        protected override bool ToSendResult => true;

        public void StartWith(QuestionsPollData questionsPollData)
        {
            BaseStart(questionsPollData);
        }

        protected override void ShowResult()
        {
            base.ShowResult();
            
            _textResult.ChangeId(_result, ResultScore);
        }

        protected override void SendResult()
        {
            base.SendResult();
            
            SessionUserData.Data.ActivityStartId = ActivityStartId;
            
            // Stores [score, seconds since StartTime]; score 4 after 30.5 seconds gives [4, 30.5].
            SessionUserData.Data.FloatArray = new[] {ResultScore, Time.realtimeSinceStartup - StartTime};
            CommunicationSystem.SendSessionUser(SessionUserData, VolatileLevel.NearbyRooms);
        }
    }
}
