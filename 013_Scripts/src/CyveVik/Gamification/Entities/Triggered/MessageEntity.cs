/*
 * Shows a message popup with the configured content and button localization ids whenever its gaze
 * trigger fires.
 */
using UnityEngine;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.Gamification.Entities.Triggered {
    public class MessageEntity : BaseTriggeredEntity {
        [SerializeField] private string _contentLocalizationId;
        [SerializeField] private string _buttonLocalizationId;


        protected override void HandleTriggerAction() {
            Message.ShowWith(_contentLocalizationId, _buttonLocalizationId);
        }
    }
}
