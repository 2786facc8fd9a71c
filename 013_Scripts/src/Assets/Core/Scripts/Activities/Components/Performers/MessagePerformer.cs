/*
 * Shows a basic popup message with the configured content and button ids when the component is
 * enabled, disabled, or both, as its two flags select.
 */
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.Activities.Components.Performers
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

        private void OnEnable()
        {
            if(_toPerformOnEnable)
                Perform();
        }

        private void OnDisable()
        {
            if(_toPerformOnDisable)
                Perform();
        }

        private void Perform()
        {
            Message.Show(_contentId, _buttonId);
        }
    }
}
