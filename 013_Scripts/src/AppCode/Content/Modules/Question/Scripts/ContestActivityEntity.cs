/*
 * When the activity starts running, registers the questions held under its container with
 * QuestionsModel and then runs the base start.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using PrinoNo.CoreLib.Patterns.DataHolder;

namespace CyveVik.Activities.Modules.Questions.Entities
{
    public class ContestActivityEntity : ActivityEntityWithScoreboard<Model.Data.ContestSettingsData>
    {
        [SerializeField] private GameObject _questionsContainer = null;

        private List<Model.Data.QuestionData> _questions;
        /// <summary>
        /// Gathered on first access and then cached, so questions added under the container later
        /// are not picked up.
        /// </summary>
        private List<Model.Data.QuestionData> Questions => _questions ?? (_questions = DataHolderUtil.GetAllFrom<Model.Data.QuestionData>(_questionsContainer, false, true));


        protected override void StartActivityRunning()
        {
            Model.QuestionsModel.RegisterContest(Questions);

            base.StartActivityRunning();
        }
    }
}
