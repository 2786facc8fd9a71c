/*
 * Displays a title and theme text in a popup until the player presses OK. StartWith sets both
 * texts and then activates the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Modules.Sounds.Services;
using CyveVik.Core.Services.Api;
using CyveVik.Core.Services.Scenes;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
	public class ThemePopupSubview : BasePopupSubview
	{
		[SerializeField] protected TextMeshProLocalizer _textTitle;
		[SerializeField] protected TextMeshProLocalizer _textTheme;
		[SerializeField] private Button _buttonOk;
		
		public void StartWith(ThemeData themeData)
		{
			_textTitle.ChangeId(themeData.Title);
			_textTheme.ChangeId(themeData.Theme);
			gameObject.SetActive(true);
		}

		protected override void Awake()
		{
			// OK only hides the popup; it sends nothing.
			_buttonOk.onClick.AddListener(Hide);
		}
	}
}
