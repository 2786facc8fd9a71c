/*
 * Reads and writes a user's Firestore data keyed by the user id. That data is a profile document
 * with a private subdocument, a document holding a numeric Photon id, event lists stored under
 * both the email and the id, avatar documents and sign-in timestamps. Profile reads and writes
 * also fetch the merged event list. A missing Photon id is generated on read by drawing random ids
 * until one matches no stored document. Reads use Source.Server so cached data is never returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Extensions;
using Firebase.Firestore;
using UnityEngine;
using CyveVik.Core.Constants;
using CyveVik.Core.Services.Auth;
using CyveVik.Core.Services.Auth.Data;
using CyveVik.Core.Services.Firestore.Utils;
using CyveVik.Core.Services.Server.Database;
using CyveVik.Core.Services.Server.Model.Data;
using System.Linq;

namespace CyveVik.Core.Services.Firestore
{
    internal class FirestoreUserService : IDatabaseUserService
    {
        private const string UsersCollection = "users";
        private const string PrivateUserCollection = "private";
        private const string FbAvatarUrlsCollection = "fbAvatarUrls";
        private const string SignInTimestampsCollection = "signInTimestamps";
        private const string PhotonUserIdsCollection = "photonUserIds";
        private const string PhotonUserIdFieldName = "PhotonUserId";
        private const string SignInTimestampField = "LastSignIn";


        private FirebaseFirestore _database;

        public FirestoreUserService()
        {
            _database = FirebaseFirestore.DefaultInstance;
        }

        public async Task SetUserInfoAsync(GlobalUserData user, UserInfoDataBuilder userInfo)
        {
            var docRef = _database.Collection(UsersCollection).Document(user.UserId);

            var doc = await docRef.GetSnapshotAsync(Source.Server);

            // UpdateAsync changes only the given fields of an existing profile, while SetAsync is
            // needed when the document is missing because a Firestore update on a missing document
            // fails.
            if (doc.Exists)
            {
                await docRef.UpdateAsync(userInfo.GetSerializedUserInfoModel());
            }
            else
            {
                await docRef.SetAsync(userInfo.GetSerializedUserInfoModel());
            }

            // Events are fetched after the write and only attached to the caller's builder, so
            // they are not part of the data written above.
            userInfo.SetUserEventModel((await FetchUserEventsDataFromStartData(user)).ToArray());

            // A Photon id is written only when the builder carries one; otherwise any stored
            // mapping is left as it is.
            if (userInfo.PhotonUserId != null)
            {
                await SetPhotonUserId(user.UserId, (int) userInfo.PhotonUserId);
            }
        }

        /// <summary>
        /// Returns null when the profile document is missing. The event fetch and Photon id lookup
        /// still run first, so a Photon id may be generated and saved for a user without a profile.
        /// </summary>
        public async Task<UserInfoDataBuilder> GetUserInfoAsync(GlobalUserData user)
        {
            var refCommonUserInfo = _database.Collection(UsersCollection).Document(user.UserId);
            var snapshotCommonUserInfo = await refCommonUserInfo.GetSnapshotAsync(Source.Server);
            var userEventModels = (await FetchUserEventsDataFromStartData(user)).ToArray();

            var multiValuesTask = _database.Collection(PhotonUserIdsCollection)
                .Document(user.UserId)
                .GetSnapshotAsync(Source.Server);
            var photonUserId = 0;
            var photonSnapshot = await multiValuesTask;

            if (!photonSnapshot.Exists)
            {
                photonUserId = await GetUniquePhotonUserIdAsync();
                await SetPhotonUserId(user.UserId, photonUserId);
            }
            else
            {
                var dict = photonSnapshot.ToDictionary();
                // Going through ToString and int.Parse accepts whatever numeric type Firestore
                // returns; a missing field throws KeyNotFoundException.
                photonUserId = int.Parse(dict[PhotonUserIdFieldName].ToString());
            }

            if (snapshotCommonUserInfo.Exists)
            {
                var convertedUserData = snapshotCommonUserInfo.ConvertTo<UserInfoData>();
                // The TryParse result is ignored, so an unknown or null method leaves the enum's
                // default value.
                Enum.TryParse(convertedUserData.SignUpMethod, out SignUpMethodType signUpMethod);

                var userInfo = new UserInfoDataBuilder()
                    .SetCompanyName(convertedUserData.CompanyName)
                    .SetPhotonUserId(photonUserId)
                    .SetSignUpMethod(signUpMethod)
                    .SetPosition(convertedUserData.Position)
                    .SetUserEventModel(userEventModels)
                    .SetCustomIsEmailVerified(convertedUserData.CustomIsEmailVerified)
                    .SetCustomPhotoUrl(convertedUserData.CustomPhotoUrl);

                // Admin status comes from a document named after the same user id inside the
                // profile's private subcollection. It is set only when that document exists.
                var snapshotPrivateUserInfo = await refCommonUserInfo
                    .Collection(PrivateUserCollection)
                    .Document(user.UserId)
                    .GetSnapshotAsync(Source.Server);
                if (snapshotPrivateUserInfo.Exists)
                {
                    var privateUserData = snapshotPrivateUserInfo.ConvertTo<UserPrivateInfoData>();
                    userInfo.SetIsAdmin(privateUserData.IsUserAdmin());
                }

                return userInfo;
            }

            return null;
        }

        public async Task<int> GetUniquePhotonUserIdAsync()
        {
            // The continuation makes Values.RandomUserId be read on Unity's main thread.
            var currentRandomId =
                await Task.CompletedTask.ContinueWithOnMainThread(task => Values.RandomUserId);
            var repeatIds = await _database
                .Collection(PhotonUserIdsCollection)
                .WhereEqualTo(PhotonUserIdFieldName, currentRandomId)
                .Limit(1)
                .GetSnapshotAsync(Source.Server);
            if (repeatIds.Count == 0)
            {
                return currentRandomId;
            }

            // A candidate already stored in any document triggers a fresh draw with no attempt
            // limit. The id is not reserved until the caller saves it.
            return await GetUniquePhotonUserIdAsync();
        }

        private async Task SetPhotonUserId(string userId, int photonUserId)
        {
            var photonIdDoc = _database.Collection(PhotonUserIdsCollection).Document(userId);
            var map = new Dictionary<string, int>
            {
                {PhotonUserIdFieldName, photonUserId}
            };
            await photonIdDoc.SetAsync(map);
        }

        /// <summary>
        /// Merges events listed under the email with those under the user id, skipping id events
        /// whose FirestoreDocId is already present. For example, email events A,B plus id events
        /// B,C give A,B,C. Any failure is logged and an empty array is returned instead of
        /// throwing.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<UserEventData>> FetchUserEventsDataFromStartData(
            GlobalUserData user)
        {
            try
            {
                var userEventStartData = new System.Collections.Generic.List<UserEventData>();
                userEventStartData.AddRange(await GetAvailableUserEvents(user.Email));
                userEventStartData.AddRange((await GetAvailableUserEvents(user.UserId))
                    .Where(e1 => !userEventStartData.Exists(e2 => e1.FirestoreDocId == e2.FirestoreDocId)));
                return userEventStartData;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return new UserEventData[0];
            }
        }

        /// <summary>
        /// Reads every document in usersAvailableEvents/{docId}/events and converts each one to
        /// UserEventData.
        /// </summary>
        private async Task<System.Collections.Generic.IEnumerable<UserEventData>> GetAvailableUserEvents(string docId)
        {
            var values = (await _database.Collection("usersAvailableEvents").Document(docId)
                .Collection("events")
                .GetSnapshotAsync(Source.Server)).Documents;

            return values.Select(d => d.ConvertTo<UserEventData>()).ToArray();
        }

        /// <summary>
        /// Returns null when no avatar document exists for the user.
        /// </summary>
        public async Task<FbAvatarData> GetFbAvatarData(string userId)
        {
            var fbAvatarDoc =
                await _database.Collection(FbAvatarUrlsCollection).Document(userId).GetSnapshotAsync(Source.Server);
            if (fbAvatarDoc.Exists)
            {
                return fbAvatarDoc.ConvertTo<FbAvatarData>();
            }

            return null;
        }

        public void DeleteDbAvatarData(string userId)
        {
            // The delete is started without being awaited, so this returns before it completes.
            _database.Collection(FbAvatarUrlsCollection).Document(userId).DeleteAsync();
        }

        /// <summary>
        /// Overwrites the user's document with a server-assigned time; failures are logged and not
        /// rethrown.
        /// </summary>
        public async Task SetSignInTimestamp(string userId)
        {
            try
            {
                var doc = _database.Collection(SignInTimestampsCollection).Document(userId);
                var map = new System.Collections.Generic.Dictionary<string, object>
                {
                    {SignInTimestampField, FieldValue.ServerTimestamp}
                };
                await doc.SetAsync(map);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
