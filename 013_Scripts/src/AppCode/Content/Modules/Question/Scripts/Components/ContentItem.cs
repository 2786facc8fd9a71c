/*
 * Fills an optional text localizer, raster image and vector image from one ContentData. Any target
 * left unassigned is skipped, and an image hides itself when its sprite is null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Questions.Model.Data;
using CyveVik.Core.Modules.Localization.Components.Localizers;


namespace CyveVik.Activities.Modules.Questions.Components
{
	public class ContentItem : MonoBehaviour
	{
		[SerializeField] protected BaseTextLocalizer _text = null;
		[SerializeField] protected Image _image = null;
		[SerializeField] protected Unity.VectorGraphics.SVGImage _svgImage = null;


		public void Set(ContentData contentData)
		{
			SetText(contentData._textId);
			SetImage(contentData._spriteRaster);
			SetSvgImage(contentData._spriteVector);
		}

		private void SetText(string textId)
		{
			if (_text != null)
			{
				// A null or empty text id resets the localizer rather than passing an empty id to
				// ChangeId.
				if (string.IsNullOrEmpty(textId))
				{
					_text.ResetText();
				}
				else
				{
					_text.ChangeId(textId);
				}
			}
		}

		private void SetImage(Sprite spriteRaster)
		{
			if (_image != null)
			{
				_image.sprite = spriteRaster;
				// A UI Image with no sprite still draws a solid rectangle, so it is disabled
				// instead.
				_image.enabled = spriteRaster != null;

				_image.preserveAspect = true;
			}
		}

		private void SetSvgImage(Sprite spriteVector)
		{
			if (_svgImage != null)
			{
				_svgImage.sprite = spriteVector;
				_svgImage.enabled = spriteVector != null;

				_svgImage.preserveAspect = true;
			}
		}
	}
}
