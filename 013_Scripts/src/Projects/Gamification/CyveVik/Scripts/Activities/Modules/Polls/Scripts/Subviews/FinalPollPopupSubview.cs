/*
 * Runs the final scored questions poll and keeps a per-user server record of how often it was
 * started and how it ended. StartWith loads the server user data, starts the inherited question
 * flow, then counts this start. SendResult runs the base logic, then writes the count, score,
 * elapsed time and badge details and sends them to nearby rooms.
 */
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Enumerations;

namespace CyveVik.Activities.Modules.Polls.Subviews
{
    public class FinalPollPopupSubview : BaseQuestionsPopupSubview
    {
        /// <summary>
        /// Format string whose {0} receives ResultScore in ShowResult.
        /// </summary>
        [SerializeField] private string _result = "Вітаємо! Ваш результат:\n<color=#FF8A00><size=150><b>{0}</b></size></color>";

        private UniversalServerUserData _userData;

        protected override bool ToShowResult => true;

        protected override bool ToSendResult => true;

        public void StartWith(QuestionsPollData questionsPollData)
        {
            _userData = UsersModel.GetOrInitServer<UniversalServerUserData>(UsersModel.CurrentUserId);
            
            BaseStart(questionsPollData);
            SendUserStartFinalTest();
        }

        protected override void ShowResult()
        {
            base.ShowResult();
            _textResult.ChangeId(_result, ResultScore);
        }

        protected override void SendResult()
        {
            base.SendResult();
            
            // Keeps the start counter, reading a missing IntArray as 0. IntArray is then rebuilt
            // to hold only that counter.
            int finalTestCount = _userData.Data.IntArray?[0] ?? 0;
            
            _userData.Data.IntArray = new[] {finalTestCount};
            // Score and seconds since StartTime; score 8 after 42.5 seconds gives [8, 42.5].
            _userData.Data.FloatArray = new[] {ResultScore, Time.realtimeSinceStartup - StartTime};
            _userData.Data.StringArray = new[]
            {
                SharedModel.StartEventObject._userEmail,
                UsersModel.CurrentBadge.Name,
                UsersModel.CurrentBadge.Position,
                UsersModel.CurrentBadge.Company
            };

            CommunicationSystem.SendServerUser(_userData, VolatileLevel.NearbyRooms);
        }

        /// <summary>
        /// A different stored activity start id means a new activity, so the record is replaced by
        /// one with a zeroed counter. Each call then adds one: a first start gives 1, and a second
        /// start of the same activity gives 2.
        /// </summary>
        private void SendUserStartFinalTest()
        {
            if (_userData.Data.ActivityStartId != ActivityStartId)
            {
                _userData.Data = new UniversalSerializedData {IntArray = new int[1], ActivityStartId = ActivityStartId};
            }

            _userData.Data.IntArray[0]++;
            
            CommunicationSystem.SendServerUser(_userData, VolatileLevel.NearbyRooms);
        }
    }
}
