/*
 * Base for components that show localized text on a label. Each resolves a text id, which falls
 * back to the label's current text, plus optional format arguments, and rewrites the label on
 * enable and on every language change. Subclasses supply reading, writing and clearing of the
 * label.
 */
using System.Linq;
using UnityEngine;
using CyveVik.Core.Modules.Localization;
using PrinoNo.CoreLib.Patterns.ComponentsContainer;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Core.Modules.Localization.Components.Localizers
{
    public abstract class BaseTextLocalizer : MonoBehaviourWithComponentsContainer
    {
        [SerializeField] private string _id;
        [SerializeField] private string[] _customValues = new string[0];
        private object[] _forFormat = new object[0];

        /// <summary>
        /// With no id set, the label's current text becomes the id and is kept in _id, so the text
        /// present at the first read is the lookup key.
        /// </summary>
        private string Id
        {
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = GetLabelText();
                }

                return _id;
            }
        }

        /// <summary>
        /// The serialized custom values are used only while no format arguments are stored.
        /// ChangeId with no arguments stores an empty array, so the custom values come back on the
        /// next read.
        /// </summary>
        private object[] ForFormat
        {
            get
            {
                if ((_forFormat.Length == 0) && (_customValues.Length != 0))
                {
                    _forFormat = _customValues.Select(v => (object) v).ToArray();
                }

                return _forFormat;
            }
        }

        /// <summary>
        /// The first cell of the first TSV row becomes the id. If parsing yields null, the id is
        /// null and Id falls back to the label text.
        /// </summary>
        public static void AddLocalizationAndChangeId(BaseTextLocalizer text, string localizations)
        {
            LocalizationModule.AddLocalization(localizations);
            text.ChangeId(ParsingUtil.ParseTsv(localizations)?[0]?[0]);
        }

        public void ChangeId(string id, params object[] forFormat)
        {
            _id = id;
            _forFormat = forFormat;

            UpdateText();
        }

        /// <summary>
        /// After this, the next lookup takes its id from whatever the label shows at that time.
        /// </summary>
        public void ResetText()
        {
            _id = string.Empty;

            ResetTextImpl();
        }

        protected abstract void UpdateText();
        protected abstract void ResetTextImpl();
        protected abstract string GetLabelText();

        /// <summary>
        /// The text is refreshed before subscribing, so a label that was disabled during a language
        /// change is still correct when it is enabled again.
        /// </summary>
        protected virtual void OnEnable()
        {
            UpdateText();
            LocalizationModule.OnLocalizationChanged += UpdateText;
        }

        protected virtual void OnDisable()
        {
            LocalizationModule.OnLocalizationChanged -= UpdateText;
        }

        protected string GetLocalized()
        {
            return LocalizationModule.GetLocalizationFor(Id, ForFormat);
        }
    }
}
