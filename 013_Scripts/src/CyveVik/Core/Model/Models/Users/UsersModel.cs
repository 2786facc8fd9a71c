/*
 * Keeps per-user data for the event in two maps, server and session, each indexed by user id and
 * data id. It tracks which user id is the local one and answers role checks against each user's
 * stored role mask. Updates arrive through Handle and are dispatched on the event bus only when
 * the map accepts them as newer. Typed getters such as GetBadge or GetPlayerRole all go through
 * GetOrInitSession with a fixed data id. PrepareCurrent with an id and mask has to run before the
 * other PrepareCurrent overloads, because those write into containers looked up by CurrentUserId.
 */
using System.Linq;
using JetBrains.Annotations;
using CyveVik.Core.Model.Common.Data.Firestore.Stored;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.User;
using CyveVik.Core.Model.Common.Data.Firestore.Volatile;
using CyveVik.Core.Model.Common.Interfaces;
using CyveVik.Core.Model.Common.Utils;
using CyveVik.Core.Model.Models.Users.Data;
using PrinoNo.CoreLib.Patterns.EventBus;

namespace CyveVik.Core.Model.Models.Users
{
    public static class UsersModel
    {
        private static readonly EventBus<UserStoredFirestoreData> EventBus = new EventBus<UserStoredFirestoreData>();
        private static readonly StoredDataContainersMap<ServerUserData>  DataContainersMapServer  = new StoredDataContainersMap<ServerUserData>();
        private static readonly StoredDataContainersMap<SessionUserData> DataContainersMapSession = new StoredDataContainersMap<SessionUserData>();

        public static IEventBusHandling<UserStoredFirestoreData> DataEvents => EventBus;

        /// <summary>
        /// Set only by PrepareCurrent; every Current* property resolves its container through this
        /// id at each access.
        /// </summary>
        public static int CurrentUserId { get; private set; }
        public static string CurrentUserIdAsString { get; private set; }
        public static BadgeData CurrentBadge => GetBadge(CurrentUserId);
        public static AvatarData CurrentAvatar => GetAvatar(CurrentUserId);
        public static SitData CurrentSitData => GetSit(CurrentUserId);
        public static RoomAreaData CurrentRoomArea => GetRoomAreaData(CurrentUserId);

        /// <summary>
        /// Fetched from the config model on each use; supplies the role id lists for the global
        /// network and voice checks.
        /// </summary>
        private static Common.Configs.CoreConfigData Config => PrinoNo.ConfigLib.Model.ConfigModel.GetConfig<Common.Configs.CoreConfigData>();

        public static void PrepareEvent()
        {
            DataContainersMapServer.Clear();
            DataContainersMapSession.Clear();
        }

        public static bool IsSenderCurrentUser(VolatileFirestoreData data) => data.SenderUserId == CurrentUserId;
        public static TData GetOrInitServer<TData>(int userId, int dataId) where TData : ServerUserData, new()
        {
            TData container = DataContainersMapServer.GetOrInit<TData>(userId: userId, dataId: dataId);
            // Stamps the user id on the returned object each time, so a freshly created container
            // also reports the user it is stored under.
            container.UserId = userId;
            return container;
        }

        public static TData GetOrInitSession<TData>(int userId, int dataId) where TData : SessionUserData, new()
        {
            TData container = DataContainersMapSession.GetOrInit<TData>(userId: userId, dataId: dataId);
            container.UserId = userId;
            return container;
        }

        /// <summary>
        /// Unlike the GetOrInit methods, these may return null for a pair that has no entry.
        /// </summary>
        [CanBeNull] public static UserStoredFirestoreData GetOrNullServer(int userId, int dataId) => DataContainersMapServer.GetOrNull(userId: userId, dataId: dataId);
        [CanBeNull] public static UserStoredFirestoreData GetOrNullSession(int userId, int dataId) => DataContainersMapSession.GetOrNull(userId: userId, dataId: dataId);
        public static bool HasServerData(int userId, int dataId) => DataContainersMapServer.HasData(userId: userId, dataId: dataId);

        public static bool HasSessionData(int userId, int dataId) => DataContainersMapSession.HasData(userId: userId, dataId: dataId);

        public static void Handle(ServerUserData data)
        {
            if(data is null) return;
            // The data is stored under its own UserId, so that field must be set first; data
            // without a newer version is dropped without dispatch.
            bool updated = DataContainersMapServer.UpdateIfNewerVersion(userId: data.UserId, data);
            if(updated) EventBus.Dispatching.Dispatch(data);
        }

        public static void Handle(SessionUserData data)
        {
            if(data is null) return;
            bool updated = DataContainersMapSession.UpdateIfNewerVersion(userId: data.UserId, data);
            if(updated) EventBus.Dispatching.Dispatch(data);
        }
        
        public static BadgeData GetBadge(int userId) => GetOrInitSession<BadgeData>(userId: userId, dataId: (int)UserDataId.Badge);
        public static bool ContainsBadge(int userId) => HasSessionData(userId: userId, dataId: (int)UserDataId.Badge);
        public static AvatarData GetAvatar(int userId) => GetOrInitSession<AvatarData>(userId: userId, dataId: (int)UserDataId.Avatar);
        public static SitData GetSit(int userId) => GetOrInitSession<SitData>(userId: userId, dataId: (int)UserDataId.Sit);
        public static RoomAreaData GetRoomAreaData(int userId) => GetOrInitSession<RoomAreaData>(userId: userId, dataId: (int)UserDataId.RoomArea);

        public static bool HasCurrentGlobalNetworkRole => HasGlobalNetworkRole(CurrentUserId);
        public static bool HasCurrentGlobalVoiceRole => HasGlobalVoiceRole(CurrentUserId);

        public static PlayerRoleData CurrentPlayerRole => GetPlayerRole(CurrentUserId);
        public static long           CurrentPlayerRoleMask => GetPlayerRoleMask(CurrentUserId);

        public static PlayerRoleData GetPlayerRole(int userId) => GetOrInitSession<PlayerRoleData>(userId: userId, dataId: (int)UserDataId.PlayerRole);
        public static long GetPlayerRoleMask(int userId) => GetPlayerRole(userId).Mask;

        public static bool HasCurrentPlayerRole(int playerRoleId) => HasPlayerRole(userId: CurrentUserId, playerRoleId: playerRoleId);
        public static bool HasPlayerRole(int userId, int playerRoleId) => PlayerRoleUtil.HasPlayerRole(id: playerRoleId, mask: GetPlayerRoleMask(userId));
        public static int? GetPlayerRoleFrom(int userId, System.Collections.Generic.IEnumerable<int> playerRoleIds)
        {
            long mask = GetPlayerRoleMask(userId);
            // Returns the first id, in the given order, whose role the user holds, or null when
            // none does; the cast to int? keeps a no-match result apart from id 0, which always
            // matches. With ids 3 and 5 and mask 16, the result is 5.
            return playerRoleIds.Where(id => PlayerRoleUtil.HasPlayerRole(id, mask)).Cast<int?>().FirstOrDefault();
        }

        /// <summary>
        /// True when the user holds any of the configured ids; an empty config list gives false,
        /// while a 0 in it always gives true.
        /// </summary>
        public static bool HasGlobalNetworkRole(int userId) => PlayerRoleUtil.HasAnyPlayerRole(ids: Config._globalNetworkRoleIds, mask: GetPlayerRoleMask(userId));
        public static bool HasGlobalVoiceRole(int userId) => PlayerRoleUtil.HasAnyPlayerRole(ids: Config._globalVoiceRoleIds, mask: GetPlayerRoleMask(userId));

        public static void PrepareCurrent(int userId, long playerRoleMask)
        {
            // The id is set before CurrentPlayerRole is touched, so the mask is written into the
            // container for the new user.
            CurrentUserId = userId;
            CurrentUserIdAsString = userId.ToString();
            CurrentPlayerRole.UserId = userId;
            CurrentPlayerRole.Mask = playerRoleMask;
        }

        public static void PrepareCurrent(int avatarIndex)
        {
            // Writes into the container of whichever user CurrentUserId names, so the id overload
            // must run first.
            CurrentAvatar.UserId = CurrentUserId;
            CurrentAvatar.AvatarIndex = avatarIndex;
        }

        public static void PrepareCurrent(string name, string position, string company, string photoUrl)
        {
            // Each CurrentBadge access looks the badge up again by CurrentUserId and writes
            // straight into the stored container instead of going through Handle.
            CurrentBadge.UserId = CurrentUserId;
            CurrentBadge.Name = name;
            CurrentBadge.Position = position;
            CurrentBadge.Company = company;
            CurrentBadge.PhotoUrl = photoUrl;
        }
        public static VoiceChatData CurrentVoiceChatData => GetVoiceChatData(CurrentUserId);
        
        /// <summary>
        /// Both checks go through GetVoiceChatData, so they share VoiceChatData's rule that a null
        /// or empty name means not in a chat.
        /// </summary>
        public static bool IsNotInVoiceChat(int userId) => GetVoiceChatData(userId).IsNotInVoiceChat;
        public static bool IsInVoiceChat(int userId) => GetVoiceChatData(userId).IsInVoiceChat;
        
        public static VoiceChatData GetVoiceChatData(int userId) => GetOrInitSession<VoiceChatData>(userId: userId, dataId: (int)UserDataId.VoiceChat);
    }
}
