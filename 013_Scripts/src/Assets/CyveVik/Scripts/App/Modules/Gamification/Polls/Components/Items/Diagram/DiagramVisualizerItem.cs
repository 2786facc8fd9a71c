/*
 * Renders a diagram poll. It counts every chosen user's answer indexes, turns the counts into
 * shares of all answers given, and feeds those shares to both the legend rows and the DiagramItem.
 * When _groups has entries, users are limited to those roles; otherwise the base class's default
 * suitable set is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Modules.Polls.Entities;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Diagram
{
    public class DiagramVisualizerItem : BasePollVisualizerItem<DiagramPollGameEntity, DiagramPollSettingsData>
    {
        [SerializeField] protected TextMeshProLocalizer _textQuestion;
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private DiagramLegendItem _itemPrefab;
        [SerializeField] private DiagramItem _diagramItem;
        [SerializeField] [PlayerRoleEnum] private List<int> _groups;

        private readonly Pool<DiagramLegendItem> _pool = new Pool<DiagramLegendItem>();
        private readonly List<DiagramLegendItem> _items = new List<DiagramLegendItem>();
        
        protected override void UpdateView()
        {
            var userDataCollection = _groups is { Count: > 0 } ? GetSuitableUserDataCollectionFor(_groups) : GetSuitableUserDataCollection();
            var percents = GetPercents(userDataCollection);
            var legends = Settings.Answers;
            
            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            // Pooled rows from the last update are released first.
            _pool.DeactivateAndClear(_items);
            
            for (var i = 0; i < percents.Count; i++)
            {
                var item = _pool.CreateOrActivate();
                // Legend labels use the same index as percents, whose length comes from
                // Settings.Answers.
                item.Set(legends[i], i, percents[i]);
                _items.Add(item);
            }
            
            _textQuestion.ChangeId(Settings.Question);
            _diagramItem.FillWith(percents);
        }

        private List<float> GetPercents(IEnumerable<UniversalSessionUserData> userDataCollection)
        {
            var total = 0f;
            var percents = GetBlankPercents();
            foreach (var userData in userDataCollection)
            {
                foreach (var answerId in userData.Data.IntArray)
                {
                    // Each answer id must lie in the range 0 to Answers.Length-1, or the list
                    // index throws.
                    percents[answerId]++;
                    total++;
                }
            }
            
            // Shares are divided by the total number of answers, not users. For example, answers
            // [0,1] and [1] give counts [1,2] and a total of 3, so the shares are 0.333 and 0.667.
            // With no answers, the zeros are returned unchanged.
            return total > 0 ? percents.ConvertAll(p => p / total) : percents;
        }

        private List<float> GetBlankPercents()
        {
            return new List<float>(Array.ConvertAll(Settings.Answers, a => 0f));
        }
    }
}
