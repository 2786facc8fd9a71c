/*
 * Holds the editor logic shared by diagram and table poll settings. It copies the multi-select
 * flag, the delay before the question and the question time limit between the UI inputs and Data.
 * Subclasses call SetInputsFromData when filling the UI and SetDataFromInputs before sending,
 * alongside their own fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using CyveVik.Gamification.Screens.Subviews.Games.Items;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Settings
{
    /// <summary>
    /// Diagram and table poll settings item
    /// </summary>
    public abstract class BaseDiagramTableSettingsItem<T> : BaseGameSettingsItem<T> where T : BaseDiagramTableSettingsData, new()
    {
        [SerializeField] protected Toggle _toggleCanSelectMany;
        [SerializeField] protected TMP_InputField _inputFieldDelayBefore;
        [SerializeField] protected TMP_InputField _inputFieldQuestionTimeLimit;

        protected void SetInputsFromData()
        {
            _toggleCanSelectMany.isOn = Data.CanSelectMany;
            _inputFieldDelayBefore.text = Data.DelayBefore.ToString();
            _inputFieldQuestionTimeLimit.text = Data.QuestionTimeLimit.ToString();
        }

        protected void SetDataFromInputs()
        {
            Data.CanSelectMany = _toggleCanSelectMany.isOn;
            // A blank or non-integer entry leaves the stored value unchanged; for example "abc" or
            // "2.5" keeps the previous DelayBefore.
            if (int.TryParse(_inputFieldDelayBefore.text, out var delayBefore))
                Data.DelayBefore = delayBefore;
            if (int.TryParse(_inputFieldQuestionTimeLimit.text, out var questionTimeLimit))
                Data.QuestionTimeLimit = questionTimeLimit;
        }
    }
}
