/*
 * Lists each chosen user's figure and colour choice as a pooled FigureColorItem, labelled with
 * that user's role from _groups. Each rebuild releases the previous items and makes one item per
 * user, in the order the base class returns them.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Core.Model.Common.EnumAttributes.PlayerRole;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Gamification.Modules.Polls.Entities;
using CyveVik.Gamification.Modules.Polls.Model.Data.Settings;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.FigureColor
{
    public class FigureColorVisualizerItem : BasePollVisualizerItem<FigureColorPollGameEntity, FigureColorSettingsData>
    {
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private FigureColorItem _itemPrefab;
        [SerializeField] [PlayerRoleEnum] private List<int> _groups;
        [SerializeField] private List<Sprite> _sprites;
        [SerializeField] private List<Color> _colors;

        private readonly Pool<FigureColorItem> _pool = new Pool<FigureColorItem>();
        private readonly List<FigureColorItem> _items = new List<FigureColorItem>();

        protected override void UpdateView()
        {
            // Unlike the diagram visualizer, this always applies _groups, even when the list is
            // empty.
            var userDataCollection = GetSuitableUserDataCollectionFor(_groups);
            
            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            _pool.DeactivateAndClear(_items);

            foreach (var userData in userDataCollection)
            {
                // Each user's answer must hold at least two entries: index 0 picks from _sprites
                // and index 1 picks from _colors. An out-of-range value in either throws.
                var spriteId = userData.Data.IntArray[0];
                var colorId = userData.Data.IntArray[1];
                var sprite = _sprites[spriteId];
                var color = _colors[colorId];
                
                var role = UsersModel.GetPlayerRoleFrom(userData.UserId, _groups);
                // A null role lookup gives an empty label, and the user still gets an item.
                var roleName = role == null ? string.Empty : EnumModel.GetEnumName<PlayerRoleEnumAttribute>(role.Value);
                
                var item = _pool.CreateOrActivate();
                item.Set(sprite, color, roleName);
                _items.Add(item);
            }
        }
    }
}
