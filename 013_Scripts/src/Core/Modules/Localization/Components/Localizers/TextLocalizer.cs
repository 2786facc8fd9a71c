/*
 * Localizer for a uGUI Text on the same object: it writes the localized string to it, clears it,
 * and reads its text as the fallback id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Core.Modules.Localization.Components.Localizers
{
    [RequireComponent(typeof(Text))]
    public class TextLocalizer : BaseTextLocalizer
    {
        private Text Text => GetOrAdd<Text>();

        protected override void UpdateText()
        {
            Text.text = GetLocalized();
        }

        protected override void ResetTextImpl()
        {
            Text.text = string.Empty;
        }

        protected override string GetLabelText()
        {
            return Text.text;
        }
    }
}
