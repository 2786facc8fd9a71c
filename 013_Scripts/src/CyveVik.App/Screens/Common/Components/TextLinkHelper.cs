/*
 * On a pointer click over a TextMeshPro text, finds the link under the pointer and opens its link
 * ID in the shared native browsing popup. Clicks outside any link do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using CyveVik.App.Screens.Common.Popups;

namespace CyveVik.App.Screens.Common.Components
{
	public class TextLinkHelper : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private TextMeshProUGUI _text;

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			int linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, eventData.position, eventData.pressEventCamera);

			if (linkIndex >= 0)
			{
				TMP_LinkInfo linkInfo = _text.textInfo.linkInfo[linkIndex];
				var url = linkInfo.GetLinkID();

				BasicPopups.NativeBrowsing.Show(url);
			}
		}
	}
}
