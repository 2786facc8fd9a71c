/*
 * Keeps user data in a server map and a session map, each addressed by user id and data id, tracks
 * the current user, and publishes accepted updates on one event bus. Typed getters such as
 * GetBadge or GetPlayerRole go through GetOrInitSession with the data class's fixed id, and the
 * result is tagged with the user id. PrepareCurrent(userId, mask) must run first, because the
 * Current properties and the other PrepareCurrent overloads resolve their slot through
 * CurrentUserId. Role checks combine a user's role mask with PlayerRoleUtil and the role id lists
 * from config.
 */
using System.Linq;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Users.Configs;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Model.Users.Utils;
using CyveVik.Libs.SerializationLib.Data.Stored;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using CyveVik.Libs.SerializationLib.Data.Volatile;
using PrinoNo.ConfigLib.Model;
using PrinoNo.CoreLib.Patterns.EventBus;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Core.Model.Users
{
    public static class UsersModel
    {
        /// <summary>
        /// Shared by both Handle overloads, so DataEvents subscribers see server and session user
        /// data together.
        /// </summary>
        private static readonly EventBus<UserStoredData> EventBus = new EventBus<UserStoredData>();
        public static IEventBusHandling<UserStoredData> DataEvents => EventBus;
        
        private static readonly StoredDataContainersMap<ServerUserData> DataContainersMapServer =
            new StoredDataContainersMap<ServerUserData>();
        
        private static readonly StoredDataContainersMap<SessionUserData> DataContainersMapSession =
            new StoredDataContainersMap<SessionUserData>();
        
        /// <summary>
        /// Stays 0 until PrepareCurrent(userId, mask) sets it, and ResetData leaves it untouched.
        /// </summary>
        public static int CurrentUserId { get; private set; }
        public static string CurrentUserIdAsString { get; private set; }

        /// <summary>
        /// Each Current property looks up its slot again on every access, using whatever
        /// CurrentUserId holds at that moment.
        /// </summary>
        public static UniversalSessionUserData CurrentUniversalSession => GetUniversalSession(CurrentUserId);
        public static BadgeData CurrentBadge => GetBadge(CurrentUserId);
        public static AvatarData CurrentAvatar => GetAvatar(CurrentUserId);
        public static SitData CurrentSitData => GetSit(CurrentUserId);
        public static RoomAreaData CurrentRoomArea => GetRoomAreaData(CurrentUserId);

        public static void ResetData()
        {
            DataContainersMapServer.ResetData();
            DataContainersMapSession.ResetData();
        }
        
        public static bool IsSenderCurrentUser(VolatileSerializedData data)
        { 
            // Before PrepareCurrent runs, CurrentUserId is 0, so only a sender id of 0 counts as
            // the current user.
            return data.SenderUserId == CurrentUserId;
        }
        
        public static bool IsSenderOtherUser(VolatileSerializedData data)
        { 
            return data.SenderUserId != CurrentUserId;
        }
        
        #region Containers

        /// <summary>
        /// UserId is written on every call, so the returned object always carries the user id it
        /// was looked up under.
        /// </summary>
        public static TData GetOrInitServer<TData>(int userId, int dataId) where TData : ServerUserData, new()
        {
            var userData = DataContainersMapServer.GetOrInit<TData>(userId, dataId);
            userData.UserId = userId;
            return userData;
        }
        
        public static TData GetOrInitSession<TData>(int userId, int dataId) where TData : SessionUserData, new()
        {
            var userData = DataContainersMapSession.GetOrInit<TData>(userId, dataId);
            userData.UserId = userId;
            return userData;
        }

        /// <summary>
        /// The throwaway instance only supplies its constructor's data id, so
        /// GetOrInitSession&lt;AvatarData&gt;(7) resolves the same slot as
        /// GetOrInitSession&lt;AvatarData&gt;(7, 3).
        /// </summary>
        public static TData GetOrInitServer<TData>(int userId) where TData : ServerUserData, new() =>
            GetOrInitServer<TData>(userId, new TData().DataId);

        public static TData GetOrInitSession<TData>(int userId) where TData : SessionUserData, new() =>
            GetOrInitSession<TData>(userId, new TData().DataId);

        public static UserStoredData GetOrNullServer(int userId, int dataId)
        {
            return DataContainersMapServer.GetOrNull(userId, dataId);
        }

        public static UserStoredData GetOrNullSession(int userId, int dataId)
        {
            return DataContainersMapSession.GetOrNull(userId, dataId);
        }
        
        public static bool HasServerData(int userId, int dataId)
        {
            return DataContainersMapServer.HasData(userId, dataId);
        }
        
        public static bool HasSessionData(int userId, int dataId)
        {
            return DataContainersMapSession.HasData(userId, dataId);
        }

        #endregion

        #region Handle

        public static void Handle(ServerUserData data)
        {
            // Null input is ignored. Otherwise the data goes to the map under its own UserId and
            // is dispatched only when UpdateIfNewerVersion returns true.
            if (data == null) 
                return;
            
            if (!DataContainersMapServer.UpdateIfNewerVersion(data.UserId, data))
                return;

            EventBus.Dispatching.Dispatch(data);
        }
        
        public static void Handle(SessionUserData data)
        {
            if (data == null) 
                return;
            
            if (!DataContainersMapSession.UpdateIfNewerVersion(data.UserId, data))
                return;

            EventBus.Dispatching.Dispatch(data);
        }

        #endregion

        #region Get

        public static UniversalSessionUserData GetUniversalSession(int userId)
        {
            // Uses data id 0, which none of the per-user data classes here take; they use 1 to 6.
            return GetOrInitSession<UniversalSessionUserData>(userId, 0);
        }
        
        public static BadgeData GetBadge(int userId)
        {
            return GetOrInitSession<BadgeData>(userId, BadgeData.Id);
        }

        /// <summary>
        /// Checks through HasSessionData rather than GetOrInitSession, so unlike GetBadge it does
        /// not take the GetOrInit path.
        /// </summary>
        public static bool ContainsBadge(int userId)
        {
            return HasSessionData(userId, BadgeData.Id);
        }
        
        public static AvatarData GetAvatar(int userId)
        {
            return GetOrInitSession<AvatarData>(userId, AvatarData.Id);
        }
        
        public static SitData GetSit(int userId)
        {
            return GetOrInitSession<SitData>(userId, SitData.Id);
        }

        public static RoomAreaData GetRoomAreaData(int userId)
        {
            return GetOrInitSession<RoomAreaData>(userId, RoomAreaData.Id);
        }

        #endregion

        #region Player Role

        public static bool HasCurrentGlobalNetworkRole => HasGlobalNetworkRole(CurrentUserId);

        public static bool HasCurrentGlobalVoiceRole => HasGlobalVoiceRole(CurrentUserId);

        public static PlayerRoleData CurrentPlayerRole => GetPlayerRole(CurrentUserId);

        public static long CurrentPlayerRoleMask => GetPlayerRoleMask(CurrentUserId);

        public static PlayerRoleData GetPlayerRole(int userId)
        {
            return GetOrInitSession<PlayerRoleData>(userId, PlayerRoleData.Id);
        }

        public static long GetPlayerRoleMask(int userId)
        {
            return GetPlayerRole(userId).Mask;
        }

        public static bool HasCurrentPlayerRole(int playerRoleId)
        {
            return HasPlayerRole(CurrentUserId, playerRoleId);
        }

        public static bool HasPlayerRole(int userId, int playerRoleId)
        {
            // Role id 0 counts as held for any mask, so HasPlayerRole(userId, 0) is always true.
            return PlayerRoleUtil.HasPlayerRole(playerRoleId, GetPlayerRoleMask(userId));
        }

        public static int? GetPlayerRoleFrom(int userId, System.Collections.Generic.IEnumerable<int> playerRoleIds)
        {
            var playerRoleMask = GetPlayerRoleMask(userId);
            
            // Returns the first id, in the order given, that the mask holds, or null when none
            // match or the sequence is empty. For ids {10, 0, 9} it returns 10 if role 10 is held
            // and otherwise 0, because id 0 always matches.
            foreach (var playerRoleId in playerRoleIds.Where(id => PlayerRoleUtil.HasPlayerRole(id, playerRoleMask)))
                return playerRoleId;

            return null;
        }

        public static bool HasGlobalNetworkRole(int userId)
        {
            // The config is fetched through ConfigModel on each call. With the default list {9},
            // this asks only whether the mask holds role 9.
            return PlayerRoleUtil.HasAnyPlayerRole(Config._globalNetworkRoleIds, GetPlayerRoleMask(userId));
        }
        
        public static bool HasGlobalVoiceRole(int userId)
        {
            return PlayerRoleUtil.HasAnyPlayerRole(Config._globalVoiceRoleIds, GetPlayerRoleMask(userId));
        }

        public static void PrepareCurrent(int userId, long playerRoleMask)
        {
            // CurrentUserId must be assigned before CurrentPlayerRole is read, since that property
            // resolves its slot through CurrentUserId. In the reverse order, the mask would be
            // written into the previous user's slot.
            CurrentUserId = userId;
            CurrentUserIdAsString = userId.ToString();
            
            CurrentPlayerRole.UserId = userId;
            CurrentPlayerRole.Mask = playerRoleMask;
        }
        
        public static void PrepareCurrent(int avatarIndex)
        {
            // Relies on PrepareCurrent(userId, mask) having set CurrentUserId; before that, the
            // avatar index goes into user 0's slot.
            CurrentAvatar.UserId = CurrentUserId;
            CurrentAvatar.AvatarIndex = avatarIndex;
        }

        public static void PrepareCurrent(string name, string position, string company, string photoUrl)
        {
            // The same precondition applies here: the badge fields are written into the slot of
            // whichever user is current.
            CurrentBadge.UserId = CurrentUserId;

            CurrentBadge.Name = name;
            CurrentBadge.Position = position;
            CurrentBadge.Company = company;
            CurrentBadge.PhotoUrl = photoUrl;
        }

        private static PlayerRolesConfigData Config => ConfigModel.GetConfig<PlayerRolesConfigData>();

        #endregion

        #region Voice Chat

        public static VoiceChatData CurrentVoiceChatData => GetVoiceChatData(CurrentUserId);

        public static bool IsNotInVoiceChat(int userId)
        {
            // A freshly constructed VoiceChatData has an empty name, so a user whose slot has just
            // been created reads as not in voice chat.
            return GetVoiceChatData(userId).IsNotInVoiceChat;
        }
        
        public static bool IsInVoiceChat(int userId)
        {
            return GetVoiceChatData(userId).IsInVoiceChat;
        }
        
        public static VoiceChatData GetVoiceChatData(int userId)
        {
            return GetOrInitSession<VoiceChatData>(userId, VoiceChatData.Id);
        }

        #endregion
    }
}
