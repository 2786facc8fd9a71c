/*
 * Exchanges contact cards between players through hidden private chat messages. SendContactsTo
 * sends the current user's email with an empty phone. On the receiving side, ContactsHandler
 * ignores the user's own messages and asks for confirmation; SaveContacts then fills the
 * visualizer, records the canvas as a photo, saves it under the contacts path and, except on
 * mobile, writes a text file beside it. The ContactsData handler is added in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine;
using CyveVik.App.Constants;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Models.Cameras;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Models.Users;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using CyveVik.Gamification.Modules.Contacts.Components;
using CyveVik.Gamification.Modules.Contacts.Model.Data;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Contacts {
    public class ContactsModule : BaseGamificationModule<ContactsModule> {
        public static void SendContactsTo(int userId) {
            SendBadgeByChatTo(userId);

            Message.ShowWith("YourContactsSent", "Cool");
        }


        [SerializeField] private Vector2Int _contactsTextureSize = new Vector2Int(500, 200);
        [SerializeField] private float _delayBeforeSave = 2f;

        [SerializeField] private Canvas _canvasContacts;
        [SerializeField] private ContactsVisualizer _contactsVisualizer;


        protected override void OnEnable() {
            base.OnEnable();

            AddHandlers();
        }

        protected override void OnDisable() {
            base.OnDisable();

            RemoveHandlers();
        }


        private void AddHandlers() {
            ChatService.DataEvents.AddHandler<ContactsData>(ContactsHandler);
        }

        private void RemoveHandlers() {
            ChatService.DataEvents.RemoveHandler<ContactsData>(ContactsHandler);
        }

        private void ContactsHandler(ContactsData data) {
            if (UsersModel.IsSenderCurrentUser(data)) {
                // Data this user sent is skipped, so only cards from other players prompt a save.
                return;
            }

            Confirm.ShowWith("YouReceivedContacts", () => SaveContacts(data.SenderUserId, data.BadgeData, data.Email, data.Phone), data.BadgeData.Name);
        }

        private void SaveContacts(int userId, Core.Model.Models.Users.Data.BadgeData badgeData, string email, string phone) {
            // The visualizer is filled before recording so the captured canvas shows the received
            // data.
            _contactsVisualizer.Set(userId, email, phone);

            // Saving the photo, writing the text file and showing the message all run in the
            // callback passed to RecordPhoto, along with _delayBeforeSave.
            PhotoRecordingModule.RecordPhoto(CamerasModel.RecordUiCamera, _canvasContacts, _contactsTextureSize, () => {
                PhotoRecordingModule.SaveRecordedPhoto(Paths.CyveVikContactsPath);
                SaveContactsAsText(badgeData, email, phone);

                Message.ShowWith(LocalizationIds.ContactsSaved, "Cool");
            }, _delayBeforeSave);
        }

        private static void SendBadgeByChatTo(int userId) {
            var data = new ContactsData {
                Email = EventSharedModel.StartEventObject._userEmail,
                Phone = string.Empty
            };

            ChatService.SendHiddenPrivate(userId, data, true, true);
        }

        private static void SaveContactsAsText(Core.Model.Models.Users.Data.BadgeData badgeData, string email, string phone) {
            if (ApplicationUtil.IsMobileCompilationPlatform) {
                return;
            }

            // The text file takes the photo's name, so contact.png becomes contact.txt; this must
            // run after SaveRecordedPhoto has set LastSavedPath.
            string path = PhotoRecordingModule.LastSavedPath.Replace(".png", ".txt");
            // Five lines: name, position, company, email and phone.
            string content = badgeData.Name + "\n" +
                             badgeData.Position + "\n" +
                             badgeData.Company + "\n" +
                             email + "\n" +
                             phone;

            System.IO.File.WriteAllText(path, content);
        }
    }
}
