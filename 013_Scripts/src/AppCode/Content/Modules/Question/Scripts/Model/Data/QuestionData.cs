/*
 * Serializable question: prefabs that build its page, the question and answer content, and the
 * score it awards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Activities.Modules.Questions.Model.Data
{
	[System.Serializable]
	public class QuestionData
	{
		[SerializeField] public GameObject _questionPrefab = null;
		[SerializeField] public GameObject _answersContainerPrefab = null;
		[SerializeField] public GameObject _answerPrefab = null;
		/// <summary>
		/// Zero-based position in _answers that counts as the correct answer.
		/// </summary>
		[SerializeField] public int _rightIndex = 0;

		[SerializeField] public ContentData _question = new ContentData();
		[SerializeField] public List<ContentData> _answers = new List<ContentData>();

		[SerializeField] public float _score = 1;
	}
}
