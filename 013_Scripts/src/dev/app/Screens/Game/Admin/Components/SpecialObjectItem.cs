/*
 * A toggle entry for one special object. InitWith stores the id, points the tip localizer at that
 * id's enum name, moves the tip under a shared container, sets the toggle and activates the entry.
 * IsSelected reads the toggle live.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.App.Modules.World.Model.EnumAttributes;
using PrinoNo.EnumLib.Model;

namespace CyveVik.App.Screens.Game.Admin.Components
{
    public class SpecialObjectItem : MonoBehaviour
    {
        [SerializeField] private Toggle                    _toggle;
        [SerializeField] private Transform                 _transformTip;
        [SerializeField] private TextMeshProLocalizer _textTip;

        public int SpecialObjectId { get; private set; }

        public bool IsSelected => _toggle.isOn;

        public void InitWith(int specialObjectId, Transform transformTipsContainer, bool isSelected)
        {
            SpecialObjectId    = specialObjectId;
            _textTip.ChangeId(EnumModel.GetEnumName<SpecialObjectEnumAttribute>(specialObjectId));
            // After this reparenting the tip no longer follows this item's transform or active
            // state.
            _transformTip.SetParent(transformTipsContainer);
            _toggle.isOn = isSelected;
            gameObject.SetActive(true);
        }
    }
}
