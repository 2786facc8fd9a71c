/*
 * Shows one legend row: a colour swatch, a localized answer label and its share as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyveVik.Core.Constants;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Diagram
{
	public class DiagramLegendItem : MonoBehaviour
	{
		[SerializeField] private Image _image = default;

		[SerializeField] private TMP_Text _textPercent = default;

		[SerializeField] private TextMeshProLocalizer _textLegend = default;

		public void Set(string legend, int index, float percent)
		{
			// Same palette rule as DiagramItem, so the swatch matches its slice.
			_image.color = Colors.Palette[index % Colors.Palette.Length];
			_textLegend.ChangeId(legend);
			// A fraction is shown with one decimal, e.g. 0.256 becomes "25.6%".
			_textPercent.text = $"{percent * 100:f1}%";
		}
	}
}
