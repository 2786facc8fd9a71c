/*
 * Lists each team's figure-color choice once results are due. For every team in _groups, only the
 * first matching player's session data from the current run is used. That data's first two
 * integers are read as indexes into this component's own sprite and color lists. Pooled items are
 * reused across refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Modules.Polls.Entities;
using CyveVik.Activities.Modules.Polls.Model.Data.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.EnumAttributes;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Activities.Modules.Polls.Components.Items.FigureColor
{
    public class FigureColorVisualizerItem : BasePollVisualizerItem<FigureColorPollActivityEntity, FigureColorSettingsData>
    {
        [SerializeField]
        private Transform _transformItemsContainer;
        
        [SerializeField]
        private FigureColorItem _itemPrefab;
        
        [PlayerRoleEnum]
        [SerializeField]
        private List<int> _groups;
        
        [SerializeField]
        private List<Sprite> _sprites;
        
        [SerializeField]
        private List<Color> _colors;

        private readonly Pool<FigureColorItem> _pool = new Pool<FigureColorItem>();
        private readonly List<FigureColorItem> _items = new List<FigureColorItem>();


        protected override void UpdateView()
        {
            // At most one entry per role in _groups is returned, so the list shows one choice per
            // team.
            var dataCollection = GetSuitableUserDataCollectionFor(_groups);
            
            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            // Items from the previous refresh go back to the pool before the list is rebuilt.
            _items.DeactivateAndClear(_pool);
            foreach (var item in dataCollection)
            {
                // Index 0 selects the sprite and index 1 the color. Both are looked up in this
                // component's lists, not in the entity's.
                int spriteIndex = item.Data.IntArray[0];
                int colorIndex = item.Data.IntArray[1];
                var sprite = _sprites[spriteIndex];
                var color = _colors[colorIndex];
                int? playerRoleId = UsersModel.GetPlayerRoleFrom(item.UserId, _groups);
                // The role's enum name serves as the team name, which the item passes to its
                // localizer as an id.
                string teamName = playerRoleId == null
                    ? string.Empty
                    : EnumModel.GetEnumName<PlayerRoleEnumAttribute>(playerRoleId.Value);
                
                var pollVisualizerItem = _pool.CreateOrActivate();
                pollVisualizerItem.Set(sprite, color, teamName);
                _items.Add(pollVisualizerItem);
            }
        }
    }
}
