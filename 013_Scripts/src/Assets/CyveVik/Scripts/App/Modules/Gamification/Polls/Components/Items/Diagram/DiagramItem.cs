/*
 * Draws a poll result as pooled, coloured Image segments, one per share. Each segment is rotated
 * to start where the previous share ended.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Constants;
using PrinoNo.CoreLib.Patterns.Pool;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Diagram
{
    public class DiagramItem : MonoBehaviour
    {
        [SerializeField] private Transform _transformItemsContainer;
        [SerializeField] private Image _itemPrefab;
        
        private readonly Pool<Image> _pool = new Pool<Image>();
        private readonly List<Image> _items = new List<Image>();
        
        public void FillWith(List<float> percents)
        {
            _pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
            // Returns the previous call's segments to the pool before building, so repeated fills
            // don't stack up.
            _pool.DeactivateAndClear(_items);

            CreateItems(percents);
        }

        private void CreateItems(IReadOnlyList<float> percents)
        {
            var angle = 0f;
            for (var i = 0; i < percents.Count; i++)
            {
                var percent = percents[i];
                var item = _pool.CreateOrActivate();
                var itemTransform = item.transform;
                itemTransform.SetAsLastSibling();
                // The rotation is the running sum of earlier shares times 360, about the back
                // axis. For example, shares of 0.5, 0.25 and 0.25 start at 0, 180 and 270 degrees.
                itemTransform.localEulerAngles = 360 * angle * Vector3.back;
                item.color = Colors.Palette[i % Colors.Palette.Length];
                item.fillAmount = percent;
                angle += percent;
                _items.Add(item);
            }
        }
    }
}
