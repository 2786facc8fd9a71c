/*
 * A subview whose toggle is switched off each time it is disabled, so it reopens in the off state.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;

namespace CyveVik.Gamification.Modules.SpecialChats.Subviews
{
    public class SpecialChatsSubview : BaseSubview
    {
        [SerializeField] private Toggle _toggle;
        
        protected override void OnDisable()
        {
            base.OnDisable();
            _toggle.isOn = false;
        }
    }
}
