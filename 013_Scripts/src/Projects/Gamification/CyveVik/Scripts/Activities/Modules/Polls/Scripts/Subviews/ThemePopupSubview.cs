/*
 * Shows a title and a theme text from ThemeData and closes when Ok is pressed. StartWith sets both
 * texts before activating the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Polls.Model.Data.Common;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.Activities.Modules.Polls.Subviews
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
            // Ok only hides the popup; nothing is sent.
            _buttonOk.onClick.AddListener(Hide);
        }
    }
}
