/*
 * Writes a message preview into a text field: it clears the field first, then shows text only for
 * text data, so other message kinds leave it empty.
 */
using System.Diagnostics.CodeAnalysis;
using TMPro;
using CyveVik.Core.Services.Chat.Model.Data.Messages;

namespace CyveVik.App.Screens.Game.Chat.Utils
{
    public static class MessageUtil
    {
        public static void SetPreview(VisibleMessageData data, TextMeshProUGUI text)
        {
            text.text = string.Empty;

            if (data is TextVisibleData textData)
            {
                text.text = textData.Text;
            }
        }
    }
}
