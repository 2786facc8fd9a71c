/*
 * Shows a basic popup message when enabled, when disabled, or both, as the flags select. It passes
 * content and button ids plus format arguments that subclasses can supply.
 */
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.Gamification.Components.Performers
{
    public class MessagePerformer : MonoBehaviour
    {
        [SerializeField]
        private bool _toPerformOnEnable = true;
        [SerializeField]
        private bool _toPerformOnDisable;
        [SerializeField]
        private string _contentId;
        [SerializeField]
        private string _buttonId;

        protected virtual void OnEnable()
        {
            if (_toPerformOnEnable) Perform();
        }

        protected virtual void OnDisable()
        {
            if (_toPerformOnDisable) Perform();
        }

        /// <summary>
        /// A hook for subclasses. By default there are no format arguments.
        /// </summary>
        protected virtual object[] GetObjectsForFormat()
        {
            return new object[] { };
        }

        private void Perform()
        {
            // Format arguments are fetched on each show, so overrides can report live values.
            var objectsForFormat = GetObjectsForFormat();
            Message.ShowWith(_contentId, _buttonId, null, objectsForFormat);
        }
    }
}
