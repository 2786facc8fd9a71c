/*
 * Exchanges contact details between users through hidden private chat messages and saves the ones
 * received. Sending builds a ContactsData from the local start-event email and passes it to
 * ChatService. Receiving goes through a ContactsData handler that is registered only while this
 * component is enabled. That handler ignores the user's own messages and asks for confirmation.
 * After confirmation the contacts card is filled, captured through the UI camera after a delay,
 * and saved under the contacts path. On non-mobile builds a text file with the same name is also
 * written beside the image.
 */
using System.IO;
using Firebase.Firestore;
using UnityEngine;
using CyveVik.App.Constants;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Model.Users.Interfaces;
using CyveVik.Core.Model.Users.Enumerations;
using CyveVik.Core.Model.Users.EnumAttributes;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Communication.Model.Enumerations;
using PrinoNo.CoreLib.Utils.UnityBased;
using CyveVik.Activities.Modules.Contacts.Components;
using CyveVik.Activities.Modules.Contacts.Model.Data;

namespace CyveVik.Activities.Modules.Contacts
{
    public class ContactsModule : BaseActivitiesModule<ContactsModule>
    {
        /// <summary>
        /// Static, so buttons can call it without a module reference. The "sent" message shows
        /// right after the send call, without waiting for any reply.
        /// </summary>
        public static void SendContactsTo(int userId)
        {
            SendBadgeByChatTo(userId);
            Message.Show("YourContactsSent");
        }

        // \ Unity methods: --------------------------------------------------------------

        protected override void OnEnable()
        {
            base.OnEnable();

            // The handler is added in OnEnable and removed in OnDisable, so contacts are received
            // only while this component is enabled and the handler never stays registered after it
            // is disabled.
            AddHandlers();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            RemoveHandlers();
        }

        // \ Event handlers: -------------------------------------------------------------

        private void AddHandlers()
        {
            ChatService.DataEvents.AddHandler<ContactsData>(ContactsHandler);
        }

        private void RemoveHandlers()
        {
            ChatService.DataEvents.RemoveHandler<ContactsData>(ContactsHandler);
        }

        private void ContactsHandler(ContactsData data)
        {
            // Messages sent by the current user are ignored, so only other users' contacts trigger
            // a confirmation.
            if (UsersModel.IsSenderCurrentUser(data))
            {
                return;
            }

            // Nothing is saved unless the user confirms. The sender's badge name is passed to the
            // prompt as an extra argument.
            Confirm.Show("YouReceivedContacts", () =>
            {
                SaveContacts(data.SenderUserId, data.BadgeData, data.Email, data.Phone);
            }, data.BadgeData.Name);
        }

        // \ Privates: -------------------------------------------------------------------

        private void SaveContacts(int userId, BadgeData badgeData, string email, string phone)
        {
            // The card must be filled before recording starts, because the capture renders
            // _canvasContacts. The capture and save run after _delayBeforeSave, which is 2 by
            // default.
            _contactsVisualizer.Set(userId, email, phone);

            PhotoRecordingModule.RecordPhoto(CamerasModel.RecordUiCamera, _canvasContacts, _contactsTextureSize, () =>
            {
                // Order matters here: SaveContactsAsText reads PhotoRecordingModule.LastSavedPath,
                // so the photo has to be saved first for the text file to land beside it.
                PhotoRecordingModule.SaveRecordedPhoto(Paths.CyveVikContactsPath);
                SaveContactsAsText(badgeData, email, phone);
                Message.Show(LocalizationIds.ContactsSaved);
            }, _delayBeforeSave);
        }

        private static void SendBadgeByChatTo(int userId)
        {
            // Only Email and Phone are set here, and Phone is always sent as an empty string.
            var data = new ContactsData
            {
                Email = SharedModel.StartEventObject._userEmail,
                Phone = string.Empty
            };

            ChatService.SendHiddenPrivate(userId, data);
        }

        private static void SaveContactsAsText(BadgeData badgeData, string email, string phone)
        {
            // Mobile builds keep only the image and write no text file.
            if (ApplicationUtil.IsMobileCompilationPlatform)
            {
                return;
            }

            // Example: an image saved as ".../card.png" gives ".../card.txt". Replace changes
            // every ".png" in the path, not just the extension.
            var path = PhotoRecordingModule.LastSavedPath.Replace(".png", ".txt");
            // One field per line, in this order: name, position, company, email, phone. An empty
            // phone leaves an empty last line after the email.
            var text =
                $"{badgeData.Name}\n" +
                $"{badgeData.Position}\n" +
                $"{badgeData.Company}\n" +
                $"{email}\n" +
                $"{phone}";

            File.WriteAllText(path, text);
        }

        // \ Fields: ---------------------------------------------------------------------

        [SerializeField] private Canvas _canvasContacts;
        /// <summary>
        /// Size of the recorded contacts texture, 500 by 200 by default.
        /// </summary>
        [SerializeField] private Vector2Int _contactsTextureSize = new Vector2Int(500, 200);
        [SerializeField] private ContactsVisualizer _contactsVisualizer;
        [SerializeField] private float _delayBeforeSave = 2;
    }
}
