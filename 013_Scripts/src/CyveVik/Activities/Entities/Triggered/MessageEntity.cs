/*
 * When triggered, this entity shows a message popup whose content and button come from inspector
 * localization ids.
 */
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    public class MessageEntity : BaseTriggeredEntity
    {
        [SerializeField] private string _contentLocalizationId;
        [SerializeField] private string _buttonLocalizationId;


        protected override void HandleTriggerAction()
        {
            Message.Show(_contentLocalizationId, _buttonLocalizationId);
        }
    }
}
