/*
 * A chat message row. Set fills the sender's name from the user id through BadgeUtil and the text
 * through MessageUtil's preview.
 */
using TMPro;
using UnityEngine;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.App.Screens.Game.Chat.Utils;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Chat.Model.Data.Messages;

namespace CyveVik.App.Screens.Game.Chat.Components
{
    public class MessageItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private TextMeshProUGUI _textMessage;
        [SerializeField] private LoadingHelper _loadingHelper;

        /// <summary>
        /// The message with its sender's badge
        /// </summary>
        public void Set(VisibleMessageData message)
        {
            // Unlike UserItem, no info text is passed here, only the name field.
            BadgeUtil.Set(message.SenderUserId, _textName, null, false, _loadingHelper);
            MessageUtil.SetPreview(message, _textMessage);
        }
    }
}
