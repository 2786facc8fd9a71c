/*
 * Drives the Game scene through Launching scripts and checks what a second chat client, kept in
 * _other, receives from the game or sends into it. Each test first builds the scene with ToGame's
 * script lines, then calls Join so that the other client is connected before anything is sent.
 * Waits go through _other.Until, which services that client on each frame while it polls. Dispose
 * closes the game's and the other client's connections after every test.
 */
using System;
using System.IO;
using System.Linq;
using CyveVik.Activities.Modules.Contacts.Model.Data;
using CyveVik.Activities.Modules.Lottery.Model.Data;
using CyveVik.App.Screens.Game.Gameplay.Subviews.OtherUser;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Modules.PhotoRecording;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Chat.Constants;
using CyveVik.Core.Services.Chat.Model.Data.Messages;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Navigation;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace CyveVik.Tests
{
    // Contacts, the lottery, special chats and the video helmet in the Game scene, with another user's chat client.
    public class ActivityExchangesTests : IDisposable
    {
        /// <summary>
        /// Paths of the confirm and message popups, used with Launching.IsShown, with play.Show and
        /// in clicks on their buttons.
        /// </summary>
        private const string Confirm = "BasicPopups/_confirmPopupSubview";
        private const string Message = "BasicPopups/_messagePopupSubview";

        /// <summary>
        /// Set by Join, so it stays null in a test that never joins; Dispose therefore uses ?..
        /// </summary>
        private OtherUser _other;

        public void Dispose()
        {
            // xUnit disposes each test's instance, so both sides are disconnected after every test
            // and none carries a connection into the next.
            CommunicationSystem.DisconnectAll();
            _other?.Client.Disconnect();
            Engine.Frame();
        }

        // The admin in the private event, the Game scene holding what the lines before Go put in.
        private static Launching ToGame(string sceneLines) =>
            new Launching().Welcome(asAdmin: true).Go("toggle LaunchingApp/EventsScreen/_toggleEvents on\n" + sceneLines, name: null);

        /// <summary>
        /// The other client uses the game's version and no history, on the given channels (none
        /// when only private messages are exchanged). The wait lets later private messages find the
        /// game's chat connected.
        /// </summary>
        private void Join(params string[] channels)
        {
            _other = new OtherUser(null, 0, channels);
            _other.Until(() => !ChatService.NeedToConnect);
        }

        /// <summary>
        /// Reads the TextMeshPro text at a scene path, here the contacts visualizer's name and
        /// email.
        /// </summary>
        private static string Text(string path) => Launching.Find(path).GetComponent<TMP_Text>().text;

        [Fact]
        public void ContactsSentFromAUsersCardReachTheOtherWhoSavesThoseReceivedOnConfirm()
        {
            const string card = "GameApp/GameplayScreen/OtherUserHudSubview/_otherUserTopSubview";
            var play = ToGame($"add ContactsModule GameApp\nadd ContactsButtonItem {card}");
            // No channels: contacts go both ways as private messages.
            Join();

            // The card shows the other user's id, so the click below sends the contacts to that
            // user.
            Launching.Find(card).GetComponent<OtherUserTopSubview>().Show(OtherUser.Id);
            play.Play($"click {card}/ContactsButtonItem/_button");
            _other.Until(() => _other.Received.OfType<ContactsData>().Any());

            // Single fails if the click sent more than one ContactsData.
            var sent = _other.Received.OfType<ContactsData>().Single();
            Assert.Equal(UsersModel.CurrentUserId, sent.SenderUserId);
            // The sent email is the admin account's, the one Welcome(asAdmin: true) logs in with.
            Assert.Equal("admin@zmeet.example", sent.Email);
            Assert.Equal(UsersModel.CurrentBadge.Name, sent.BadgeData.Name);
            Assert.True(Launching.IsShown(Message));

            // Position, company and phone are given here because they must come back in the saved
            // text file.
            var badge = new BadgeData {UserId = OtherUser.Id, Name = OtherUser.Name, Position = "Host", Company = "Acme", Version = 1};
            _other.SendPrivate(UsersModel.CurrentUserId, new ContactsData {BadgeData = badge, Email = "bo@example.com", Phone = "+1 555 0100"});
            _other.Until(() => Launching.IsShown(Confirm));
            Assert.Contains("Bo Lee sent you their contacts. Save them?", play.Show(Confirm));
            // The wait gives the module three seconds to write the picture and its text file
            // before the checks.
            play.Play($"click {Confirm}/_buttonYes\nwait 3");

            // The text file has the picture's path with .txt in place of .png.
            string saved = PhotoRecordingModule.LastSavedPath;
            try
            {
                Assert.Equal(Paths.CyveVikContactsPath, Path.GetDirectoryName(saved));
                Assert.True(new FileInfo(saved).Length > 0);
                // The badge's name, position and company, then the email and phone, one per line
                // in that order.
                Assert.Equal("Bo Lee\nHost\nAcme\nbo@example.com\n+1 555 0100", File.ReadAllText(saved.Replace(".png", ".txt")));
                Assert.Equal("Bo Lee", Text("GameApp/ContactsModule/_contactsVisualizer/_textName"));
                Assert.Equal("bo@example.com", Text("GameApp/ContactsModule/_contactsVisualizer/_textEmail"));
                Assert.Contains("The contacts were saved.", play.Show(Message));
            }
            finally
            {
                // Runs even when an assertion fails, so neither saved file stays in the contacts
                // folder.
                File.Delete(saved);
                File.Delete(saved.Replace(".png", ".txt"));
            }
        }

        // The lottery's entity as the scene holds it, hidden until its activity runs (the test shows it as the activator would).
        private const string Lottery = @"add LotteryModule GameApp
            add LotteryEntity GameApp
            set GameApp/LotteryEntity active off
            set GameApp/LotteryEntity _lotteryWinnerRoleId 11
            set GameApp/LotteryEntity _startRandomRange 1
            set GameApp/LotteryEntity _requestCandidatesDelay 1
            set GameApp/LotteryEntity _lotteryVisualizers 1
            set GameApp/LotteryEntity/_lotteryVisualizers[0] _gameObjectsToShowWhenFinish 1";

        [Fact]
        public void TheLotteryHolderDrawsItsWinnerAmongTheCandidatesThatTheClientsSentAndShowsIt()
        {
            var play = ToGame(Lottery);
            // Joins the volatile shared channel, where the holder's candidate requests arrive.
            Join(ChannelNames.VolatileSharedName);

            // Turning the entity on starts its activity, as the activator would.
            play.Play("set GameApp/LotteryEntity active on");
            _other.Until(() => _other.Received.OfType<RequestCandidatesData>().Any());
            Assert.Equal(UsersModel.CurrentUserId, _other.Received.OfType<RequestCandidatesData>().First().SenderUserId);
            // Answers the request privately, making the other user a candidate.
            _other.SendPrivate(UsersModel.CurrentUserId, new LotteryCandidateData {Name = OtherUser.Name});
            _other.Until(() => _other.Received.OfType<LotteryWinnerData>().Any());

            var winner = _other.Received.OfType<LotteryWinnerData>().Single();
            // The draw is random, so either candidate, the other user or the current one, may win.
            Assert.Contains((winner.WinnerUserId, winner.WinnerName), new[] {(OtherUser.Id, OtherUser.Name), (UsersModel.CurrentUserId, UsersModel.CurrentBadge.Name)});
            const string visualizer = "GameApp/LotteryEntity/_lotteryVisualizers[0]";
            // Waits for the visualizers to end their show before checking the winner's name.
            play.Play("wait 5.5");
            // Text here is UnityEngine.UI's component, not this class's Text method.
            Assert.Equal(winner.WinnerName, Launching.Find(visualizer + "/_text").GetComponent<Text>().text);
            Assert.True(Launching.IsShown(visualizer + "/_gameObjectsToShowWhenFinish[0]"));
        }

        [Fact]
        public void TheWinnerTakesTheWinnersRoleAndIsNoCandidateInTheNextLottery()
        {
            var play = ToGame(Lottery);
            Join(ChannelNames.VolatileSharedName);

            play.Play("set GameApp/LotteryEntity active on");
            // The other client sends no candidate here, so the current user draws only itself.
            _other.Until(() => _other.Received.OfType<LotteryWinnerData>().Any());
            Assert.Equal(UsersModel.CurrentUserId, _other.Received.OfType<LotteryWinnerData>().Single().WinnerUserId);
            play.Play("wait 5.5");
            // 11 is the _lotteryWinnerRoleId that the Lottery script sets.
            Assert.True(UsersModel.HasCurrentPlayerRole(11));
            Assert.True(Launching.IsShown(Message));

            // Cleared so that the counts below refer only to the second lottery.
            _other.Received.Clear();
            // Off then on restarts the lottery's activity.
            play.Play("set GameApp/LotteryEntity active off\nset GameApp/LotteryEntity active on");
            // Three candidate requests pass with no winner sent: the current user, now holding the
            // winner's role, is no candidate, and the other user answers none.
            _other.Until(() => _other.Received.OfType<RequestCandidatesData>().Count() >= 3);
            Assert.Empty(_other.Received.OfType<LotteryWinnerData>());
        }

        [Fact]
        public void APlayerRoleSpecialChatShowsToThatRoleOnlyAndListsTheMessagesOfItsChannel()
        {
            const string condition = "GameApp/ChatScreen/SpecialChatsSubview/PlayerRoleCondition";
            const string item = condition + "/ConditionGameObjectsActivator/_gameObjectsToActivate[0]/PlayerRoleSpecialChatItem";
            // The channel that the item opens, found among the visible channels below.
            const string channelName = ".vsb.x9.vn:Speakers";
            var play = ToGame($@"add SpecialChatsModule GameApp
                add SpecialChatsSubview GameApp/ChatScreen
                add PlayerRoleCondition GameApp/ChatScreen/SpecialChatsSubview
                set {condition} _requestedPlayerRoleId 9
                add ConditionGameObjectsActivator {condition}
                set {condition}/ConditionGameObjectsActivator _gameObjectsToActivate 1
                add PlayerRoleSpecialChatItem {condition}/ConditionGameObjectsActivator/_gameObjectsToActivate[0]
                set {item} _playerRole 9
                set {item} _channel._visibleName Speakers");
            // No channels: the role command arrives as a private message.
            Join();
            // The current user lacks role 9, so the condition keeps the item hidden.
            Assert.False(Launching.IsShown(item));

            // Role id n is bit n-1 of a mask, so 1 gives the other user role 1 and 1 << 8 below is
            // role 9.
            _other.Ping(1);
            // ORing keeps the current user's roles and adds role 9.
            _other.SendPrivate(UsersModel.CurrentUserId, new PlayerRoleCommandData {UserId = UsersModel.CurrentUserId, PlayerRolesMask = UsersModel.CurrentPlayerRoleMask | 1 << 8});
            _other.Until(() => Launching.IsShown(item));
            // Holding the role shows the item but does not yet make its channel visible.
            Assert.DoesNotContain(ChatService.GetVisibleChannels(), c => c.ChannelName == channelName);
            play.Play($"toggle {item}/_toggle on");
            _other.Publish(channelName, new TextVisibleData {Text = "Speakers only"});
            // Waits until the toggled channel is visible and holds the published message.
            _other.Until(() => ChatService.GetVisibleChannels().Any(c => c.ChannelName == channelName && ChatService.GetNumMessages(c) > 0));

            var channel = ChatService.GetVisibleChannels().Single(c => c.ChannelName == channelName);
            // The visible name comes from the item's _channel._visibleName.
            Assert.Equal("Speakers", channel.VisibleName);
            Assert.Equal("Speakers only", ChatService.GetMessages(channel).OfType<TextVisibleData>().Single().Text);
        }

        // The pointer on the screen point that shows a place of the world.
        private static string PointAt(Vector3 place, float offsetX = 0f)
        {
            // Viewport coordinates run from 0 to 1, so on a 1920x1080 screen the point (0.5, 0.5)
            // becomes pointer 960 540; offsetX then moves the pointer that many pixels to the
            // right.
            Vector3 view = CamerasModel.MainCamera.WorldToViewportPoint(place);
            // Invariant writes the numbers with a period as the decimal separator in every
            // culture.
            return FormattableString.Invariant($"pointer {view.x * Screen.width + offsetX} {view.y * Screen.height}");
        }

        [Fact]
        public void TheVideoHelmetsViewFollowsTheCameraUntilMyCharacterWalksAwayFromTheHelmet()
        {
            const string hud = "GameApp/GameplayScreen/VideoHelmetHudSubview";
            const string middle = hud + "/VideoHelmetMiddleSubview";
            // The middle subview starts hidden; its anchors place the video between -100 and 100
            // in x and between -50 and 50 in y.
            var play = ToGame($@"add VideoHelmetModule GameApp
                add VideoHelmetHudSubview GameApp/GameplayScreen
                add VideoHelmetMiddleSubview {hud}
                set {middle} active off
                set {hud} _gameObjectMiddleSubview {middle}
                set {middle}/_transformAnchorBottomLeft position -100 -50 0
                set {middle}/_transformAnchorTopRight position 100 50 0");
            Transform character = NavigationSystem.TransformCharacter;
            // The helmet stands four units ahead of the character and 1.5 units up, so it is in
            // front of the camera.
            Vector3 helmet = character.position + character.forward * 4f + Vector3.up * 1.5f;
            // The 3x3x3 box gives the gaze trigger something to hit at the helmet's place.
            play.Play(FormattableString.Invariant($@"add VideoHelmetEntity
                set VideoHelmetEntity position {helmet.x} {helmet.y} {helmet.z}
                add TargetGazeTrigger VideoHelmetEntity
                set VideoHelmetEntity _gazeTrigger VideoHelmetEntity/TargetGazeTrigger
                add BoxCollider VideoHelmetEntity/TargetGazeTrigger
                set VideoHelmetEntity/TargetGazeTrigger/BoxCollider size 3 3 3
                set VideoHelmetEntity/TargetGazeTrigger/BoxCollider layer 10"));
            // Pointing at the helmet and clicking opens the middle subview.
            play.Play(PointAt(helmet) + "\nwait 0.5\nkey Mouse0\nwait 0.5");
            Assert.True(Launching.IsShown(middle));

            Vector3 start = CamerasModel.MainCameraTransform.eulerAngles;
            // Holding Mouse0 for one second while the pointer is 150 pixels to the right of the
            // helmet turns the camera.
            play.Play("key Mouse0 1\n" + PointAt(helmet, 150f) + "\nwait 1.5");
            Vector3 end = CamerasModel.MainCameraTransform.eulerAngles;
            // The turn must be between 20 and 40 degrees of yaw.
            Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(start.y, end.y)), 20f, 40f);
            Vector3 video = Launching.Find(middle + "/_transformVideo").transform.position;
            // The video's x follows the yaw turn over a 120 degree span: a 30 degree turn gives
            // 0.5 - 30/120 = 0.25, so x = -100 + 0.25 * 200 = -50, to two decimals.
            Assert.Equal(Mathf.Lerp(-100f, 100f, 0.5f - Mathf.DeltaAngle(start.y, end.y) / 120f), video.x, 2);
            // Pitch is mapped from the range -75 to 75 onto 0 to 1, so level pitch 0 gives 0.5 and
            // y = 0.
            Assert.Equal(Mathf.Lerp(-50f, 50f, Mathf.InverseLerp(-75f, 75f, Mathf.DeltaAngle(0f, end.x))), video.y, 2);

            // Holding S for three seconds walks the character back from the helmet, and the
            // subview must close.
            play.Play("key S 3\nwait 3");
            Assert.False(Launching.IsShown(middle));
        }
    }
}
