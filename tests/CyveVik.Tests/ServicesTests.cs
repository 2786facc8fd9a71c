using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Firestore;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Services.Server.Model.Data;
using CyveVik.Libs.SerializationLib.Data.Common;
using CyveVik.Libs.SerializationLib.Data.Stored.Shared;
using Firebase.Firestore;
using UnityEngine;
using Xunit;

namespace CyveVik.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Four event documents: only "pub" is both public and actual, "old" is public but not
        /// actual, and "priv" and "other" are private.
        /// </summary>
        private const string Events = @"{
          ""events"": {
            ""pub"": { ""EventId"": 1, ""IsPrivate"": false, ""IsActual"": true, ""CustomData"": { ""LocalizationNames"": ""Open"" } },
            ""old"": { ""EventId"": 2, ""IsPrivate"": false, ""IsActual"": false },
            ""priv"": { ""EventId"": 3, ""IsPrivate"": true, ""IsActual"": true },
            ""other"": { ""EventId"": 4, ""IsPrivate"": true, ""IsActual"": true }
          }
        }";

        public ServicesTests()
        {
            FirestoreStandIn.Load(Events);
            ServerService.Init();
            AuthService.SignOut();
        }

        /// <summary>
        /// The default password is the one that later logins in these tests use.
        /// </summary>
        private static GlobalUserData SignUp(string email, string pass = "secret1")
        {
            GlobalUserData user = null;
            AuthService.SignUpEmailPassword(email, pass, "Ann", "Acme", u => user = u, e => throw e);
            return user;
        }

        private static IReadOnlyList<int> AvailableEventIds()
        {
            IReadOnlyList<GlobalEventData> events = null;
            ServerService.RequestAvailableForUserEvents(e => events = e, e => throw e);
            // Sorting the ids makes the result independent of the order in which the database
            // returns the events.
            return events.Select(e => e.EventId).OrderBy(id => id).ToList();
        }

        [Fact]
        public void SharedDataRoundTripsThroughTheDatabase()
        {
            var data = new UniversalServerSharedData {DataId = 9, Version = 2};
            data.Data.IntArray = new[] {4, 5};
            data.Data.PoseList.Add(new Pose(new Vector3(1, 2, 3), Quaternion.identity));
            // Version 2 and then version 3 are written for the same DataId 9 on event 1, and the
            // read must return version 3.
            ServerService.UpdateEventSharedData(1, data, null, e => throw e);
            data.Version = 3;
            ServerService.UpdateEventSharedData(1, data, null, e => throw e);

            UniversalServerSharedData read = null;
            ServerService.RequestEventSharedData<UniversalServerSharedData>(1, 9, d => read = d, e => throw e);

            Assert.Equal(3, read.Version);
            Assert.Equal(new[] {4, 5}, read.Data.IntArray);
            Assert.Equal(2f, read.Data.PoseList[0].Position.Y);
        }

        [Fact]
        public void GuestsSeePublicActualEventsAndVerifiedUsersTheirPrivateOnes()
        {
            Assert.Equal(new[] {1}, AvailableEventIds());

            FirestoreStandIn.Load(Events.TrimEnd().TrimEnd('}') +
                @", ""usersAvailableEvents/ann@x.io/events"": { ""priv"": { ""PlayerRolesMask"": 2 } } }");
            SignUp("ann@x.io");

            Assert.Equal("priv", AuthService.User.UserEventData.Single().FirestoreDocId);
            // The verified user now sees public event 1 plus private event 3, but not event 4,
            // which has no grant.
            Assert.Equal(new[] {1, 3}, AvailableEventIds());
        }

        [Fact]
        public void AdminOnlyRequestsAreRefusedToOthers()
        {
            var user = SignUp("bob@x.io");
            var service = new FirestoreService();

            // GetAwaiter().GetResult() rethrows the task's own exception instead of wrapping it,
            // and ThrowsAny accepts any derived type.
            Assert.ThrowsAny<Exception>(() => service.GetAllEvents().GetAwaiter().GetResult());

            FirebaseFirestore.DefaultInstance.Collection($"users/{user.UserId}/private").Document(user.UserId)
                .SetAsync(new Dictionary<string, object> {{"IsAdmin", true}});
            // The test logs in again so that the admin flag just written is loaded into
            // AuthService.User.
            AuthService.LoginEmailPassword("bob@x.io", "secret1", null, e => throw e);

            Assert.True(AuthService.User.IsAdmin);
            // The admin sees all four events, including the one that is not actual and both
            // private ones.
            Assert.Equal(4, service.GetAllEvents().Result.Count);
        }

        [Fact]
        public void ServerTimeSyncsWithTheDatabaseClock()
        {
            ServerService.RequestServerTimeSync();

            Assert.True(ServerService.WasServerTimeSynced);
            Assert.InRange(ServerService.GetServerTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
            // For a time 5 seconds before server time, the delta comes out at about +5.
            Assert.InRange(ServerService.GetDeltaFromServerTime(ServerService.GetServerTime() - 5), 4.9f, 5.1f);
        }

        [Fact]
        public void SignUpLogInResetAndSignOut()
        {
            var user = SignUp("cat@x.io");
            Assert.False(user.IsGuestUser);
            Assert.Equal("Ann", user.DisplayName);
            Assert.NotEqual(0, user.PhotonUserId);

            SystemException failure = null;
            // A wrong password is reported through the error callback rather than thrown.
            AuthService.LoginEmailPassword("cat@x.io", "wrong!!", null, e => failure = e);
            Assert.NotNull(failure);

            var reset = false;
            AuthService.ResetPassword("cat@x.io", () => reset = true, e => throw e);
            Assert.True(reset);
            failure = null;
            AuthService.ResetPassword("nobody@x.io", null, e => failure = e);
            Assert.NotNull(failure);

            AuthService.SignOut();
            // After sign-out, User is a guest object rather than null.
            Assert.True(AuthService.User.IsGuestUser);
            AuthService.LoginEmailPassword("cat@x.io", "secret1", null, e => throw e);
            Assert.Equal("cat@x.io", AuthService.User.Email);
        }
    }
}
