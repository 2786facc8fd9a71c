/*
 * Edits diagram poll settings and sends the result to the server. The settings are a question text
 * and an answers field holding one answer per line, plus the shared multi-select, delay and
 * time-limit fields from the base class.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Screens.Subviews.Games.Items;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Settings
{
    /// <summary>
    /// Diagram poll settings item
    /// </summary>
    public class DiagramPollSettingsItem : BaseDiagramTableSettingsItem<DiagramPollSettingsData>
    {
        [SerializeField] TMP_InputField _inputFieldQuestion;
        [SerializeField] TMP_InputField _inputFieldAnswers;

        protected override void Send(Action onSuccess)
        {
            Data.Question = _inputFieldQuestion.text;
            // Each line becomes one answer; empty lines, including the one after a trailing
            // newline, become empty answers.
            Data.Answers = _inputFieldAnswers.text.Split('\n');

            SetDataFromInputs();

            // Failures are passed to Debug.LogException; onSuccess is handed on for the success
            // path.
            CommunicationSystem.SendServerShared(Data, onSuccess, Debug.LogException);
        }

        protected override void SetUiFromData()
        {
            _inputFieldQuestion.text = Data.Question;
            // Joining with newlines restores the one-answer-per-line layout that Send splits.
            _inputFieldAnswers.text = string.Join("\n", Data.Answers);

            SetInputsFromData();
        }
    }
}
