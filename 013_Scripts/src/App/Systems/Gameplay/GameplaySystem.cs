/*
 * Runs a gameplay session through static methods backed by one scene instance. StartGameplay wires
 * user, chat, network, navigation, player-model and character events to handlers, then seeds the
 * observed rooms, creates the local character and characters for players already observed, and
 * starts two polling coroutines. StopGameplay removes each of those subscriptions, stops the
 * coroutines and destroys all characters. Data flows from the event sources into PlayersModel,
 * whose observed-player add and remove events create and destroy other characters through
 * CharacterModule. A start pose set beforehand is shared by the local character and the network
 * character, and the coroutines run on Instance, so it must exist while gameplay is active.
 */
using System.Collections;
using UnityEngine;
using CyveVik.App.Model.Players;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Services.Network;
using CyveVik.Core.Systems.Communication.Model.Data;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.AssFramework.Core.Systems;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Systems.Gameplay
{
    public class GameplaySystem : BaseMonoSystem<GameplaySystem>
    {
        /// <summary>
        /// Set by SetStartPose and read later, when the local character is created and when a room
        /// is joined, so it has to be set before either happens.
        /// </summary>
        private static Pose _startPose;
        
        /// <summary>
        /// Handles to the two polling coroutines, kept so StopGameplay can stop the exact routines
        /// StartGameplay started.
        /// </summary>
        private static Coroutine _coroutineDestroyByTimeout;
        private static Coroutine _coroutineLoadAvatar;
        
        /// <summary>
        /// One wait object reused by every pass of LoadAvatarCoroutine instead of allocating a new
        /// one each time.
        /// </summary>
        private static readonly WaitForSeconds LoadAvatarInterval = new WaitForSeconds(0.2f);
        
        public static void SetStartPose(Pose pose)
        {
            _startPose = pose;
        }
        
        public static void StartGameplay()
        {
            // Each subscription here has a matching removal in StopGameplay; adding one without
            // the other leaves a handler attached after gameplay stops.
            UsersModel.DataEvents.AddHandler<PlayerRoleData>(PlayerRoleHandler);
            UsersModel.DataEvents.AddHandler<SitData>(SitHandler);
            UsersModel.DataEvents.AddHandler<RoomAreaData>(RoomAreaHandler);
            ChatService.DataEvents.AddHandler<UserPingData>(PlayersModel.HandleUserPing);
            ChatService.DataEvents.AddHandler<ExitGameData>(PlayersModel.HandleExitGame);
            NetworkService.OnRoomJoined += RoomJoinedHandler;
            NetworkService.OnPlayerAdded += PlayersModel.HandleOtherPlayerAdded;
            NetworkService.OnOtherPlayerRemoved += PlayersModel.HandleOtherPlayerRemoved;
            NavigationSystem.OnRoomChanged += HandleNavigationRoom;
            PlayersModel.OnOtherObservedAdded += CharacterModule.CreateOtherCharacterIfNotExist;
            PlayersModel.OnOtherObservedRemoved += CharacterModule.DestroyOtherCharacterIfExist;
            // Subscribed before CreateMyLocalCharacter is called, so a creation event raised
            // during that call still places and tracks the character.
            CharacterModule.OnMyLocalCharacterCreated += MyLocalCharacterCreatedHandler;
            
            // The subscription only catches later room changes, so the current rooms to observe
            // are pushed once by hand.
            HandleNavigationRoom();
            CreateMyLocalCharacter();
            // Players observed before the OnOtherObservedAdded subscription raise no event, so
            // their characters are created here with the same call that handler uses.
            CreateOtherCharacters();
            
            _coroutineDestroyByTimeout = Instance.StartCoroutine(RemoveObservedWithoutRoomCoroutine());
            _coroutineLoadAvatar = Instance.StartCoroutine(LoadAvatarCoroutine());
        }

        public static void StopGameplay()
        {
            UsersModel.DataEvents.RemoveHandler<PlayerRoleData>(PlayerRoleHandler);
            UsersModel.DataEvents.RemoveHandler<SitData>(SitHandler);
            UsersModel.DataEvents.RemoveHandler<RoomAreaData>(RoomAreaHandler);
            ChatService.DataEvents.RemoveHandler<UserPingData>(PlayersModel.HandleUserPing);
            ChatService.DataEvents.RemoveHandler<ExitGameData>(PlayersModel.HandleExitGame);
            NetworkService.OnRoomJoined -= RoomJoinedHandler;
            NetworkService.OnPlayerAdded -= PlayersModel.HandleOtherPlayerAdded;
            NetworkService.OnOtherPlayerRemoved -= PlayersModel.HandleOtherPlayerRemoved;
            NavigationSystem.OnRoomChanged -= HandleNavigationRoom;
            PlayersModel.OnOtherObservedAdded -= CharacterModule.CreateOtherCharacterIfNotExist;
            PlayersModel.OnOtherObservedRemoved -= CharacterModule.DestroyOtherCharacterIfExist;
            CharacterModule.OnMyLocalCharacterCreated -= MyLocalCharacterCreatedHandler;
            
            // Uses the handles stored by StartGameplay, so StopGameplay expects StartGameplay to
            // have run first.
            Instance.StopCoroutine(_coroutineDestroyByTimeout);
            Instance.StopCoroutine(_coroutineLoadAvatar);

            // Tracking stops before the local character is destroyed, the reverse of the order
            // used when it was created.
            NavigationSystem.StopTracking();
            CharacterModule.DestroyMyLocalCharacter();
            CharacterModule.DestroyAllOtherCharacters();
        }

        private static void PlayerRoleHandler(PlayerRoleData data)
        {
            UpdateInterestRelatedFor(data.UserId);
        }
        
        private static void SitHandler(SitData data)
        {
            OtherLocalCharacterEntity otherLocalCharacter = CharacterModule.GetOtherLocalCharacter(data.UserId);

            if (otherLocalCharacter != null)
            {
                otherLocalCharacter.HandleSit(data);
            }
        }

        private static void RoomAreaHandler(RoomAreaData data)
        {
            // When the current user changes area, every other character refreshes its interest
            // state; for another user only that user's character refreshes. This runs before
            // PlayersModel records the new area.
            UpdateInterestRelated(data.UserId);
            PlayersModel.HandleRoomArea(data);
        }

        private static void RoomJoinedHandler(int roomId, System.Collections.Generic.List<int> roomPlayers)
        {
            // The network character is created at the stored start pose before PlayersModel learns
            // of the room and its players.
            CharacterModule.CreateMyNetworkCharacter(_startPose);
            PlayersModel.HandleRoomJoined(roomId, roomPlayers);
        }
        
        private static void HandleNavigationRoom()
        {
            PlayersModel.HandleNavigationRoom(NavigationSystem.RoomsToObserve);
        }
        
        private static void MyLocalCharacterCreatedHandler(Transform transformMyCharacter)
        {
            // Places the newly created local character at the start pose, then hands its transform
            // to navigation tracking.
            transformMyCharacter.SetPose(_startPose);
            NavigationSystem.StartTracking(transformMyCharacter);
        }
        
        private static void CreateMyLocalCharacter()
        {
            CharacterModule.CreateMyLocalCharacter(UsersModel.CurrentUserId);
        }
        
        private static void CreateOtherCharacters()
        {
            foreach (int otherObservedPlayer in PlayersModel.GetOtherObservedPlayers())
            {
                CharacterModule.CreateOtherCharacterIfNotExist(otherObservedPlayer);
            }
        }
        
        private static void UpdateInterestRelated(int userId)
        {
            if (userId == UsersModel.CurrentUserId)
            {
                foreach (OtherLocalCharacterEntity otherLocalCharacter in CharacterModule.GetOtherLocalCharacters())
                {
                    otherLocalCharacter.UpdateInterestRelated();
                }
            }
            else
            {
                UpdateInterestRelatedFor(userId);
            }
        }
        
        private static void UpdateInterestRelatedFor(int otherUserId)
        {
            OtherLocalCharacterEntity otherLocalCharacter = CharacterModule.GetOtherLocalCharacter(otherUserId);

            if (otherLocalCharacter != null)
            {
                otherLocalCharacter.UpdateInterestRelated();
            }
        }
        
        private static IEnumerator RemoveObservedWithoutRoomCoroutine()
        {
            while(true)
            {
                // Runs once per frame until StopGameplay stops the coroutine.
                PlayersModel.RemoveObservedWithoutRoom();
                yield return null;
            }
        }
        
        private static IEnumerator LoadAvatarCoroutine()
        {
            while(true)
            {
                // Checked every 0.2 seconds until StopGameplay stops the coroutine.
                CharacterModule.LoadPlannedAvatarIfNeed();
                yield return LoadAvatarInterval;
            }
        }
    }
}
