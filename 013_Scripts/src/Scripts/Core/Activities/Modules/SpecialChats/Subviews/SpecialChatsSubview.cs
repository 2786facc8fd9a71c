/*
 * Subview whose toggle is switched off each time the subview is disabled, so it reopens unchecked.
 */
using CyveVik.App.Screens.Common;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.SpecialChats.Subviews
{
    public class SpecialChatsSubview: BaseSubview
    {
        #region Inspector

        [Header("Support")]
        [SerializeField] private Toggle _toggle = default;

        #endregion

        #region State

        protected override void OnDisable()
        {
            base.OnDisable();

            _toggle.isOn = false;
        }
        #endregion
    }
}
