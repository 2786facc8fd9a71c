/*
 * Inspector-serialized question with its text, answer strings, a list of right-answer integers and
 * a score that defaults to 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    [System.Serializable]
    public class QuestionData
    {
        
        [SerializeField] public string _question = string.Empty;
        
        [SerializeField] public List<string> _answers = new List<string>();
        
        [SerializeField] public List<int> _rightAnswers = new List<int>();
        
        [SerializeField] public float _score = 1.0f;
    }
}
