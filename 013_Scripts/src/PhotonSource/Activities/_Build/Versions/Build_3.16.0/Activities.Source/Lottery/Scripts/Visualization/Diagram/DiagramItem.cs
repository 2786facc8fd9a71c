/*
 * Draws a pie chart from fractions using pooled images. Each image gets one fraction as its
 * fillAmount and is rotated to begin where the previous slices end. Colours cycle through
 * Colors.Palette. Each FillWith returns the earlier images to the pool before building the new
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Attributes;
using PrinoNo.CoreLib.Patterns.Pool;
using CyveVik.Core.Constants;


namespace CyveVik.Activities.Modules.Polls.Components.Items.Diagram
{
	public class DiagramItem : MonoBehaviour
	{
		[SerializeField] private Transform _transformItemsContainer = default;
		[SerializeField] private Image _itemPrefab = default;

		public void FillWith(List<float> percents)
		{
			// The pool is set up on the first call only, and later calls reuse it.
			_pool.InitIfNotYet(_itemPrefab, _transformItemsContainer);
			_items.DeactivateAndClear(_pool);
			CreateItems(percents);
		}

		private readonly Pool<Image> _pool = new Pool<Image>();
		private readonly List<Image> _items = new List<Image>();

		private void CreateItems(IReadOnlyList<float> percents)
		{
			float currentFill = 0;

			for (int i = 0; i < percents.Count; i++)
			{
				float percent = percents[i];
				Image item = _pool.CreateOrActivate();

				Transform itemTransform = item.transform;
				itemTransform.SetAsLastSibling();
				// The angle uses the sum of earlier fractions. For [0.5, 0.25, 0.25], the z angles
				// are 0, -180 and -270 degrees, so the slices meet end to end.
				itemTransform.localEulerAngles = currentFill * 360 * Vector3.back;

				// The index modulo the palette length matches the colour DiagramLegendItem gives
				// the same index.
				item.color = Colors.Palette[i % Colors.Palette.Length];
				item.fillAmount = percent;
				currentFill += percent;

				_items.Add(item);
			}
		}
	}
}
