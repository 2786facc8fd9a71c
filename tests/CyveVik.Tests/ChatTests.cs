/*
 * Exercises the Chat screen of a guest next to an OtherUser client: room messages, a custom
 * channel with an invite, private messages and their notification, the notifications setting, and
 * history on joining. ToGame activates the chat's notifications subview, adds an inactive
 * OtherUserTopSubview, waits until the Square is the selected channel and opens the chat. Tests
 * publish through the other user and read its Received list; Mine keeps only the current user's
 * texts. Dispose also turns chat notifications back on, because one test turns them off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Chat.Model.Data;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using CyveVik.Core.Systems.Communication;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace CyveVik.Tests
{
    // The Chat screen of a guest in the Square, with another user's chat client beside it.
    public class ChatTests : IDisposable
    {
        private const string Chat = "GameApp/ChatScreen/";
        /// <summary>
        /// This is the Square's full channel name for publishing; Send is one script line reused in
        /// each test.
        /// </summary>
        private const string Square = ".vsb.r0.vn:Square";
        private const string Send = "click " + Chat + "_sendMessageSubview/_buttonSend";

        private OtherUser _other;

        public void Dispose()
        {
            CommunicationSystem.DisconnectAll();
            Frames.Until(() => !PhotonNetwork.IsConnected);
            _other?.Client.Disconnect();
            SettingsModel.ChangeChatNotifications(true);
        }

        // The scene holds the chat's notifications (its show/hide button) shown, and a card of another user; the chat
        // shows the Square's messages once in the Square.
        private static Launching ToGame()
        {
            var play = new Launching().Welcome().Go($@"set {Chat}_notificationsSubview active on
                add OtherUserTopSubview GameApp/GameplayScreen
                set GameApp/GameplayScreen/OtherUserTopSubview active off", "Ann Smith", "13");
            // The wait lasts until the chat has selected the Square channel, before the show/hide
            // click opens it.
            Frames.Until(() => ChatService.GetSelectedChannel()?.VisibleName == "Square");
            return play.Play($"click {Chat}_notificationsSubview/_buttonShowHideChat");
        }

        // The messages listed in the messages subview.
        private static int NumListed() => Launching.Find(Chat + "_messagesSubview/_scrollRect/content").GetComponentsInChildren<Transform>()
            .Count(t => t.name == "_messageItemPrefab(Clone)");

        // The messages that the other user got from me.
        private IEnumerable<TextVisibleData> Mine() =>
            _other.Received.OfType<TextVisibleData>().Where(m => m.SenderUserId == UsersModel.CurrentUserId);

        [Fact]
        public void ARoomMessageIsListedWithItsSenderOnBothSidesAndAnEmptyOneIsNotSent()
        {
            var play = ToGame();
            _other = new OtherUser(null, 0, Square);
            _other.Ping();
            // The "N" format gives 32 hex digits without hyphens, so each text is unique and
            // history from earlier runs cannot match it.
            string hello = "Hello " + Guid.NewGuid().ToString("N"), hi = "Hi " + Guid.NewGuid().ToString("N");

            // The first Send has an empty input, so only the second message goes out;
            // Assert.Single below relies on that.
            play.Play($@"click {Chat}_messagesSubview/_buttonMessage
                type {Chat}_sendMessageSubview/_inputFieldMessage
                {Send}
                type {Chat}_sendMessageSubview/_inputFieldMessage {hello}
                {Send}");
            _other.Publish(Square, new TextVisibleData {Text = hi});
            // The wait lasts until the other user has my message and both texts are listed on my
            // side.
            _other.Until(() => Mine().Any() && new[] {hello, hi}.All(play.Show(Chat + "_messagesSubview").Contains));

            Assert.Equal(hello, Assert.Single(Mine()).Text);
            var listed = play.Show(Chat + "_messagesSubview/_scrollRect");
            // The pattern requires each sender's name field directly before its message text.
            Assert.Matches("_textName  \"Ann Smith\"\\s+_textMessage  \"" + hello, listed);
            Assert.Matches("_textName  \"Bo Lee\"\\s+_textMessage  \"" + hi, listed);
        }

        [Fact]
        public void ACustomChannelWithAUserFoundByNameIsSentToThatUserAndListsItsAnswer()
        {
            var play = ToGame();
            // The invite is expected on the volatile shared channel.
            _other = new OtherUser(null, 0, ChannelNames.VolatileSharedName);

            play.Play($@"click {Chat}_messagesSubview/_buttonChannels
                click {Chat}_channelsSubview/_buttonCreateChannel
                type {Chat}_createChannelSubview/_searchPerformer/_inputFieldSearch Bo
                wait 1.5");
            // The search lists two user items, and the toggle below selects the second one (#2).
            _other.Until(() => Launching.Find(Chat + "_createChannelSubview/_scrollRectItems/content").transform.childCount == 2);
            play.Play($@"toggle {Chat}_createChannelSubview/_scrollRectItems/content/_userItemPrefab(Clone)#2/_toggleSelected on
                type {Chat}_createChannelSubview/_inputFieldChannelName Team
                click {Chat}_createChannelSubview/_buttonNext");
            _other.Until(() => _other.Received.OfType<CustomChannelInviteData>().Any());

            string channel = _other.Received.OfType<CustomChannelInviteData>().Single().ChannelName;
            // The invite's channel name must end with the visible name prefix and the typed
            // "Team".
            Assert.EndsWith(ChannelNames.VisibleNamePrefix + "Team", channel);
            // The other user joins the invited channel before publishing its answer there, so the
            // answer lands in that channel.
            _other.Client.Subscribe(new[] {channel}, 0);
            _other.Publish(channel, new TextVisibleData {Text = "Count me in"});
            // The second channel item is the new one, and selecting it must list the single
            // answer.
            play.Play($"click {Chat}_channelsSubview/_scrollRectItems/content/_channelItemPrefab(Clone)#2/_buttonSelect");
            _other.Until(() => NumListed() == 1);
            Assert.Contains("_textMessage  \"Count me in\"", play.Show(Chat + "_messagesSubview"));
        }

        [Fact]
        public void APrivateMessageIsNotifiedAndTheCardsMessageOpensThePrivateChannel()
        {
            var play = ToGame();
            _other = new OtherUser();
            _other.Ping();
            // The Square's history is in (it would notify of its messages if it came after the private channel's choice).
            _other.Publish(Square, new TextVisibleData {Text = "Hi all"});
            // The wait lasts until the Square channel holds a message from the other user.
            _other.Until(() => ChatService.GetRoomChannelIfPresent() is VisibleChannelData square &&
                ChatService.GetMessages(square).Any(m => m.SenderUserId == OtherUser.Id));

            _other.SendPrivate(UsersModel.CurrentUserId, new TextVisibleData {Text = "Are you there?"});
            _other.Until(() => Launching.IsShown(Chat + "_notificationsSubview/_messageItemNotification"));
            Assert.Contains("_textName  \"Bo Lee\"", play.Show(Chat + "_notificationsSubview"));

            // The card is shown for the other user directly; its message button then opens the
            // private channel.
            Launching.Find("GameApp/GameplayScreen/OtherUserTopSubview").GetComponent<OtherUserTopSubview>().Show(OtherUser.Id);
            play.Play($@"click GameApp/GameplayScreen/OtherUserTopSubview/_buttonSendMessage
                type {Chat}_sendMessageSubview/_inputFieldMessage Yes
                {Send}");
            // The server's copy of my message reaches me apart from the other's.
            _other.Until(() => Mine().Any() && NumListed() == 2);

            Assert.Equal("Yes", Assert.Single(Mine()).Text);
            // The private channel is named by the other user's id, and it is now selected.
            Assert.Equal(OtherUser.Id.ToString(), ChatService.GetSelectedChannel().ChannelName);
            // Opening the channel hides the notification and shows the private marker, with both
            // messages listed.
            Assert.False(Launching.IsShown(Chat + "_notificationsSubview/_messageItemNotification"));
            Assert.True(Launching.IsShown(Chat + "_messagesSubview/_gameObjectPrivate"));
            Assert.Equal(2, NumListed());
        }

        [Fact]
        public void WithTheChatNotificationsSettingOffAPrivateMessageIsNotNotified()
        {
            // The notifications setting is turned off through the settings panel, and Dispose
            // turns it on again.
            ToGame().Play(@"click GameApp/GameplayScreen/GameSettingsHudSubview/_buttonSettings
                toggle GameApp/GameplayScreen/GameSettingsHudSubview/_gameSettingsTopSubview/_toggleChatNotifications off");
            _other = new OtherUser();

            _other.SendPrivate(UsersModel.CurrentUserId, new TextVisibleData {Text = "Are you there?"});
            // This waits until the private channel exists and holds the message, so the missing
            // notification is not a matter of timing.
            _other.Until(() => ChatService.GetVisibleChannels().Any(c => c.ChannelName == OtherUser.Id.ToString() && ChatService.GetMessages(c).Any()));

            Assert.False(Launching.IsShown(Chat + "_notificationsSubview/_messageItemNotification"));
        }

        [Fact]
        public void AChannelJoinedGetsItsLastMessagesUpToTheHistory()
        {
            _other = new OtherUser(Values.AppVersion + "_1001");
            // More messages than the history holds are published before the user enters; the
            // asserts take VisibleNumHistory as 20: of 25 messages, 6–25 are listed and 1–5
            // dropped.
            for (var i = 1; i <= ChatValues.VisibleNumHistory + 5; i++)
            {
                _other.Publish(Square, new TextVisibleData {Text = "Message " + i});
            }

            var play = ToGame();
            _other.Until(() => NumListed() == ChatValues.VisibleNumHistory);

            var listed = play.Show(Chat + "_messagesSubview");
            Assert.DoesNotContain("\"Message 5\"", listed);
            Assert.Contains("\"Message 6\"", listed);
            Assert.Contains("\"Message 25\"", listed);
        }
    }
}
