/*
 * Localizer for a TMP_Text on the same object: it writes the localized string to it, clears it,
 * and reads its current text as the fallback id.
 */
using TMPro;
using UnityEngine;

namespace CyveVik.Core.Modules.Localization.Components.Localizers
{
    [RequireComponent(typeof(TMP_Text))]
    public class TextMeshProLocalizer : BaseTextLocalizer
    {
        private TMP_Text TmpText => GetOrAdd<TMP_Text>();

        protected override void UpdateText()
        {
            TmpText.text = GetLocalized();
        }

        protected override void ResetTextImpl()
        {
            TmpText.text = string.Empty;
        }

        protected override string GetLabelText()
        {
            return TmpText.text;
        }
    }
}
