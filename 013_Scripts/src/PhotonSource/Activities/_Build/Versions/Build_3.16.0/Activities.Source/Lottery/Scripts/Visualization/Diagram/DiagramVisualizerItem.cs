/*
 * Builds a poll result view. It collects session user data, either all suitable users or only the
 * configured teams, and counts the answer indices each user submitted. Those counts become
 * fractions that fill a pooled legend row per answer and the DiagramItem pie, and the question
 * label is set from Settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Attributes;
using PrinoNo.CoreLib.Patterns.Pool;
using CyveVik.Activities.Modules.Polls.Entities;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Libs.SerializationLib.Data.Stored.User;


namespace CyveVik.Activities.Modules.Polls.Components.Items.Diagram
{
	public class DiagramVisualizerItem : BasePollVisualizerItem<DiagramPollActivityEntity, DiagramPollSettingsData>
	{
		[SerializeField] protected TextMeshProLocalizer _textQuestion = default;

		[SerializeField] private Transform _transformItemsContainer = default;
		[SerializeField] private DiagramLegendItem _itemPrefab = default;
		[SerializeField] private DiagramItem _diagramItem = default;

		[PlayerRoleEnum, SerializeField] private List<int> _teams = default;

		private readonly Pool<DiagramLegendItem> _pool = new Pool<DiagramLegendItem>();
		private readonly List<DiagramLegendItem> _items = new List<DiagramLegendItem>();

		protected override void UpdateView()
		{
			IEnumerable<UniversalSessionUserData> userDataCollection
				= _teams is null || _teams.Count <= 0 ? GetSuitableUserDataCollection() : GetSuitableUserDataCollectionFor(_teams);
			List<float> percents = GetPercents(userDataCollection);
			string[] answers = Settings.Answers;

			_pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
			// Earlier rows go back to the pool so a refresh does not keep stale legend entries.
			_items.DeactivateAndClear(_pool);

			// The percents list has one entry per Settings.Answers, so answers[i] lines up with
			// percents[i].
			for (int i = 0; i < percents.Count; i++)
			{
				DiagramLegendItem item = _pool.CreateOrActivate();
				item.Set(answers[i], i, percents[i]);
				_items.Add(item);
			}

			_textQuestion.ChangeId(Settings.Question);
			_diagramItem.FillWith(percents);
		}

		/// <summary>
		/// Each submitted index counts once, so total is the number of answers, not users. For
		/// users answering [0], [0, 2] and [1] with three answers, counts are 2, 1, 1 with total 4,
		/// giving 0.5, 0.25, 0.25.
		/// </summary>
		private List<float> GetPercents(IEnumerable<UniversalSessionUserData> userDataCollection)
		{
			float total = 0;
			List<float> percents = GetBlankPercents();

			foreach (UniversalSessionUserData userData in userDataCollection)
				foreach (int answerIndex in userData.Data.IntArray)
				{
					// Every index in IntArray must lie within Settings.Answers.
					percents[answerIndex]++;
					total++;
				}

			// With no answers, the zero list is returned unchanged, which avoids dividing by zero.
			return total > 0 ? percents.ConvertAll(p => p / total) : percents;
		}

		private List<float> GetBlankPercents()
			=> new List<float>(Array.ConvertAll(Settings.Answers, a => 0.0f));
	}
}
