/*
 * Settings editor for the diagram poll. The question is a single field and the answers are entered
 * one per line; both are written into Data with the shared fields and sent to the server.
 */
using System;
using UnityEngine;
using TMPro;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Systems.Communication;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Settings
{
    public class DiagramPollSettingsItem : BaseDiagramTableSettingsItem<DiagramPollSettingsData>
    {
        [SerializeField]
        private TMP_InputField _inputFieldQuestion;

        [SerializeField]
        private TMP_InputField _inputFieldAnswers;

        protected override void Send(Action onSuccess)
        {
            Data.Question = _inputFieldQuestion.text;
            // Blank lines are dropped, so "Yes\n\nNo" becomes two answers. SetUiFromData joins
            // them back with newlines.
            Data.Answers = _inputFieldAnswers.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            
            SetDataFromInputs();
            // Failures from the send are reported only through Debug.LogException.
            CommunicationSystem.SendServerActivity(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldQuestion.text = Data.Question;
            _inputFieldAnswers.text = string.Join("\n", Data.Answers);
            
            SetInputsFromData();
        }
    }
}
