/*
 * Wraps the Photon PUN client for the current user: it connects with the user's id and stored
 * data, moves the client between numbered rooms, and subscribes to interest groups for nearby
 * areas. Photon calls back into the callback interfaces implemented here. These keep a static list
 * of the room's player ids and raise the static room and player events. Room and user custom
 * properties are deserialized and published on a static event bus, while the Update*Stored methods
 * write them back. Pending success and failure actions wait in static lists until Photon reports
 * reaching the master server or joining a room, so they only run while this component is enabled
 * and registered.
 */
using Photon.Pun;
using Photon.Realtime;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Network.Model.Utils;
using CyveVik.Libs.SerializationLib.Data;
using System;
using System.Collections.Generic;
using CyveVik.Libs.SerializationLib.Data.Stored.Room;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using UnityEngine;
using PrinoNo.AssFramework.Core.Services;
using PrinoNo.CoreLib.Data;
using PrinoNo.CoreLib.Patterns.EventBus;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.EnumLib.Model;
using PrinoNo.CoreLib.Patterns.Singleton;
using static PrinoNo.CoreLib.Utils.UnityBased.GameObjectUtil;
using ExitGames.Client.Photon;
using CyveVik.Libs.SerializationLib.EnumAttributes;

namespace CyveVik.Core.Services.Network
{
	public class NetworkService
		: BaseMonoService<NetworkService>
		, IConnectionCallbacks
		, IMatchmakingCallbacks
		, IInRoomCallbacks
	{
		#region Static

		/// <summary>
		/// The events start with empty handlers, so they are never null when dispatched.
		/// </summary>
		public static event Action<int, List<int>> OnRoomJoined = (roomId, roomUserIds) => {};
		public static event Action<int> OnPlayerAdded = (userId) => {};
		public static event Action<int> OnOtherPlayerRemoved = (userId) => {};

		/// <summary>
		/// Subscribers receive every non-null property value that HandleProperties deserializes,
		/// for both rooms and users.
		/// </summary>
		public static IEventBusHandling<SerializedData> DataEvents => EventBus;

		private static readonly EventBus<SerializedData> EventBus = new EventBus<SerializedData>();
		/// <summary>
		/// Actions to run on the next OnConnectedToMaster. Photon also raises that callback after
		/// leaving a room, which is why LeaveRoom and queued joins wait here.
		/// </summary>
		private static readonly List<Action> OnConnectedToMaster = new List<Action>();
		/// <summary>
		/// Success and failure pairs for a join that is in progress. OnJoinedRoom runs the success
		/// side and the join or create failure callbacks run the failure side.
		/// </summary>
		private static readonly List<SuccessFailActions> OnJoinRoom = new List<SuccessFailActions>();
		/// <summary>
		/// User ids, parsed from Photon UserId strings, of the players currently known in the room.
		/// Membership events are only raised when this list changes.
		/// </summary>
		private static readonly List<int> RoomPlayerIds = new List<int>();

		public static bool NeedToConnect => !PhotonNetwork.IsConnected;

		/// <summary>
		/// Makes PhotonNetwork.Instantiate go through PrefabPool. It must run before any network
		/// instantiation, and it leaves an existing PrefabPool in place.
		/// </summary>
		public static void Init()
		{
			if (PhotonNetwork.PrefabPool is null || !(PhotonNetwork.PrefabPool is PrefabPool))
			{
                PhotonNetwork.PrefabPool = new PrefabPool();
			}
        }

        /// <summary>
        /// Photon passes the prefabId string given to PhotonNetwork.Instantiate. Here that string
        /// is a PrefabIdKind name, which GetPrefab maps back to a prefab from the serialized pairs.
        /// </summary>
        private class PrefabPool : IPunPrefabPool
		{
			GameObject IPunPrefabPool.Instantiate(
				string prefabId, Vector3 position, Quaternion rotation) =>
					Instantiate(GetPrefab(prefabId), position, rotation);
			
			void IPunPrefabPool.Destroy(GameObject gameObject) =>
				Destroy(gameObject);
		}

		[Serializable]
		private class PrefabIdPair
		{
			public GameObject _prefab;
			public PrefabIdKind _prefabIdKind;
		}

        
		public enum PrefabIdKind
        {
			NetworkCharacter,
            MyLocalCharacter,
            OtherLocalCharacter,
        }

		/// <summary>
		/// Sets the local player's custom properties before connecting, so the user's stored data
		/// is already in place when a room is joined. The auth user id is the numeric user id as
		/// text, which the room callbacks later int.Parse back.
		/// </summary>
		public static void Connect()
		{
            PhotonNetwork.LocalPlayer.SetCustomProperties(
				PropertiesUtil.InitPropertiesFromUsersModel());
            PhotonNetwork.AuthValues = new(UsersModel.CurrentUserIdAsString);
			PhotonNetwork.ConnectUsingSettings();
		}

		public static void Disconnect()	=> PhotonNetwork.Disconnect();

		/// <summary>
		/// A successful leave is completed by Photon's later OnConnectedToMaster, which is why
		/// onSuccess is queued in OnConnectedToMaster.
		/// </summary>
		public static void LeaveRoom(Action onSuccess, Action onFail)
		{
			OnConnectedToMaster.Add(onSuccess);
            CallbacksUtil.HandleResult(
				PhotonNetwork.LeaveRoom(),
				OnConnectedToMaster,
				onSuccess, onFail);
		}

		/// <summary>
		/// The prefab id sent across the network is the enum name, for example "NetworkCharacter",
		/// and PrefabPool resolves it on each client.
		/// </summary>
		public static void Instantiate(PrefabIdKind prefabIdKind, Pose pose)
		{
			PhotonNetwork.Instantiate(
				prefabIdKind.ToString(), pose.position, pose.rotation);
        }

        public static void CleanAllInstantiated() =>
			PhotonNetwork.DestroyAll(true);

		/// <summary>
		/// Each area id is cast to a byte, so only values from 0 to 255 map to distinct groups. In
		/// an unchecked context 257 becomes group 1.
		/// </summary>
		public static void HandleAreaChanged(List<int> nearbyAreas) =>
            SetInterestGroups(nearbyAreas.ConvertAll(i => (byte)i).ToArray());

		/// <summary>
		/// Interest groups are set only after the join succeeds. A failed join disconnects the
		/// client.
		/// </summary>
		public static void HandleRoomChanged(int roomId, List<int> nearbyAreas) =>
			JoinRoom(roomId,
				() => HandleAreaChanged(nearbyAreas),
				Disconnect);

		public static void UpdateServerRoomStored(ServerRoomData data) =>
			UpdateRoomStored(data, PropertiesUtil.GetServerPropertyName);

		public static void UpdateSessionRoomStored(SessionRoomData data) =>
            UpdateRoomStored(data, PropertiesUtil.GetSessionPropertyName);

		public static void UpdateServerUserStored(ServerUserData data, bool onlyLocal = false) =>
            UpdateUserStored(data, PropertiesUtil.GetServerPropertyName, onlyLocal);

        public static void UpdateSessionUserStored(SessionUserData data, bool onlyLocal = false) =>
            UpdateUserStored(data, PropertiesUtil.GetSessionPropertyName, onlyLocal);

		/// <summary>
		/// Picks one of four paths from the client state. Each path ends in JoinRoomImpl, either
		/// right away or through a queued action.
		/// </summary>
		private static void JoinRoom(int roomId, Action onSuccess, Action onFail)
		{
			// Photon cannot join a room while in another one, so the client leaves first and joins
			// from the master server.
			if (PhotonNetwork.InRoom)
			{
				LeaveRoom(() => JoinRoomImpl(roomId, onSuccess, onFail), onFail);
				return;
            }

            if (PhotonNetwork.IsConnectedAndReady)
			{
				JoinRoomImpl(roomId, onSuccess, onFail);
				return;
			}

			// A join is already in flight. Any pending request is discarded and replaced by a
			// retry. When the current join succeeds, the retry sees InRoom and leaves that room
			// for roomId.
			if (PhotonNetwork.NetworkClientState is ClientState.Joining)
			{
				OnJoinRoom.Clear();
                OnJoinRoom.Add(new(() => JoinRoom(roomId, onSuccess, onFail), onFail));
				return;
            }

            // The client is connecting or disconnected. Only the latest request is kept and runs
            // on OnConnectedToMaster; this method does not start a connection itself.
            OnConnectedToMaster.Clear();
			OnConnectedToMaster.Add(() => JoinRoomImpl(roomId, onSuccess, onFail));
        }

		/// <summary>
		/// Only the current user's data is written; data for any other user id is ignored. The key
		/// is built from DataId by the converter, for example "sr3" for server data with DataId 3.
		/// </summary>
		private static void UpdateUserStored(
			UserStoredData data, Converter<int, string> converter, bool onlyLocal)
		{
			if (data.UserId != UsersModel.CurrentUserId)
			{
				return;
			}

			var properties = new Hashtable
			{
				{
					converter.Invoke(data.DataId),
					SerializedData.Serialize(data)
				}
			};

			// Outside a room, or when onlyLocal is set, the value only goes into the local
			// player's property cache without a server call. It then travels with the player's
			// properties on the next join.
			if (onlyLocal || !IsInRoom)
			{
                PhotonNetwork.LocalPlayer.InternalCacheProperties(properties);
            }
			else
			{
                PhotonNetwork.SetPlayerCustomProperties(properties);
            }
        }

        private static void UpdateRoomStored(
            RoomStoredData data, Converter<int, string> converter)
        {
            // Drops data meant for a room other than the one recorded in OnJoinedRoom.
            if (!IsInRoom || data.RoomId != _roomId)
            {
                return;
            }

            var properties = new Hashtable
            {
                {
                    converter.Invoke(data.DataId),
                    SerializedData.Serialize(data)
                }
            };

            PhotonNetwork.CurrentRoom.SetCustomProperties(properties);
        }

        private static void DispatchRoomJoined() =>
			TryCatchUtil.TryInvoke(OnRoomJoined, _roomId, RoomPlayerIds);

        private static void DispatchPlayerAdded(int userId) =>
			TryCatchUtil.TryInvoke(OnPlayerAdded, userId);

        private static void DispatchPlayerRemoved(int userId) =>
			TryCatchUtil.TryInvoke(OnOtherPlayerRemoved, userId);

        #endregion

        #region IMatchmakingCallbacks

        void IMatchmakingCallbacks.OnJoinRandomFailed(short returnCode, string message)
		{
		}

		/// <summary>
		/// Clears tracked ids without raising OnOtherPlayerRemoved for them.
		/// </summary>
		void IMatchmakingCallbacks.OnLeftRoom()
		{
			ClearPlayers();
        }

		void IMatchmakingCallbacks.OnFriendListUpdate(List<FriendInfo> friendList)
		{
		}

		void IMatchmakingCallbacks.OnCreatedRoom()
		{
		}

		/// <summary>
		/// JoinOrCreateRoom can end in either a create or a join failure, so both fail the pending
		/// join actions.
		/// </summary>
		void IMatchmakingCallbacks.OnCreateRoomFailed(short returnCode, string message)
		{
            CallbacksUtil.DispatchFailAndClear(OnJoinRoom);
        }

		void IMatchmakingCallbacks.OnJoinRoomFailed(short returnCode, string message)
		{
			CallbacksUtil.DispatchFailAndClear(OnJoinRoom);
        }

        #endregion

		#region IConnectionCallbacks

        /// <summary>
        /// A disconnect abandons every pending leave and join action, and their callbacks are not
        /// invoked.
        /// </summary>
        void IConnectionCallbacks.OnDisconnected(DisconnectCause cause)
		{
			OnConnectedToMaster.Clear();
			OnJoinRoom.Clear();
		}

		void IConnectionCallbacks.OnRegionListReceived(RegionHandler regionHandler)
		{
		}

		void IConnectionCallbacks.OnCustomAuthenticationResponse(Dictionary<string, object> data)
		{
		}

		void IConnectionCallbacks.OnCustomAuthenticationFailed(string debugMessage)
		{
		}

		void IMatchmakingCallbacks.OnJoinedRoom()
		{
			// The room id is recorded first because DispatchRoomJoined and UpdateRoomStored depend
			// on it. Room names are decimal ids, as RoomUtil produces them.
			_roomId = RoomUtil.GetRoomId(PhotonNetwork.CurrentRoom.Name);

			// Reapplies groups stored while outside a room, since SetInterestGroups only sends
			// them to Photon while in a room.
			SetInterestGroups(_interestGroups);

            // Players already present are added without per-player events. They are reported once
            // through OnRoomJoined, followed by the room's properties and then the join success
            // actions.
            AddCurrentRoomPlayers();
            DispatchRoomJoined();
            HandleRoomProperties(PhotonNetwork.CurrentRoom.CustomProperties);

			CallbacksUtil.DispatchSuccessAndClear(OnJoinRoom);
        }

		void IConnectionCallbacks.OnConnected()
		{
		}

		void IConnectionCallbacks.OnConnectedToMaster()
		{
            CallbacksUtil.DispatchAndClear(OnConnectedToMaster);
        }

        #endregion

        #region IInRoomCallbacks

		void IInRoomCallbacks.OnPlayerEnteredRoom(Player newPlayer)
		{
			HandleUserProperties(newPlayer.CustomProperties);
			// The UserId is visible here because rooms are created with PublishUserId. It must be
			// numeric, or int.Parse throws.
			AddPlayerIfNotYet(newPlayer.CustomProperties, int.Parse(newPlayer.UserId));
        }

        void IInRoomCallbacks.OnPlayerLeftRoom(Player otherPlayer) =>
            RemovePlayerIfExist(int.Parse(otherPlayer.UserId));

		void IInRoomCallbacks.OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) =>
			HandleRoomProperties(propertiesThatChanged);

		void IInRoomCallbacks.OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) =>
			HandleUserProperties(changedProps);

		void IInRoomCallbacks.OnMasterClientSwitched(Player newMasterClient)
		{
		}

		/// <summary>
		/// Rebuilds the id list from scratch and dispatches each player's stored properties,
		/// including the local player's.
		/// </summary>
		private static void AddCurrentRoomPlayers()
        {
			ClearPlayers();
            foreach (Player player in PhotonNetwork.CurrentRoom.Players.Values)
            {
                AddPlayer(player.CustomProperties, int.Parse(player.UserId), false);
            }
        }

        private static void AddPlayerIfNotYet(Hashtable properties, int userId)
        {
			if (!RoomPlayerIds.Contains(userId))
			{
                AddPlayer(properties, userId, true);
            }
        }

        private static void AddPlayer(Hashtable properties, int userId, bool toDispatch = true)
        {
			HandleUserProperties(properties);
			RoomPlayerIds.Add(userId);
			if (toDispatch)
			{
                DispatchPlayerAdded(userId);
            }
        }

        private static void RemovePlayerIfExist(int userId)
        {
			if (RoomPlayerIds.Contains(userId))
			{
				RemovePlayer(userId);
			}
        }

        private static void RemovePlayer(int userId)
        {
            RoomPlayerIds.Remove(userId);
			DispatchPlayerRemoved(userId);
        }

        private static void ClearPlayers() => RoomPlayerIds.Clear();

		private static void HandleRoomProperties(Hashtable hashtable)
		{
			HandleProperties<ServerRoomDataEnumAttribute>(
				hashtable, PropertiesUtil.GetServerPropertyName);
			HandleProperties<SessionRoomDataEnumAttribute>(
                hashtable, PropertiesUtil.GetSessionPropertyName);
        }

        private static void HandleUserProperties(Hashtable hashtable)
        {
            HandleProperties<ServerUserDataEnumAttribute>(
                hashtable, PropertiesUtil.GetServerPropertyName);
            HandleProperties<SessionUserDataEnumAttribute>(
                hashtable, PropertiesUtil.GetSessionPropertyName);
        }

		/// <summary>
		/// Checks the keys for data ids 0 to count minus 1 of T. For example, if T has 3 values and
		/// the prefix is "sr", it looks up sr0, sr1 and sr2. Other keys are ignored and values that
		/// deserialize to null are skipped.
		/// </summary>
		private static void HandleProperties<T>(
			Hashtable hashtable, Converter<int, string> converter)
			where T : BaseSerializedDataEnumAttribute, new()
		{
			int num = EnumModel.GetEnumCount<T>();

			for (int i = 0; i < num; i++)
			{
				string id = converter.Invoke(i);
				if (hashtable.ContainsKey(id))
				{
					var value = SerializedData.Deserialize(hashtable[id]);
					if (value is not null)
					{
						EventBus.Dispatching.Dispatch(value);
					}
				}
            }
		}

        #endregion

        #region Scene

        public static GameObject GetPrefab(PrefabIdKind prefabIdKind) =>
            GetPrefab(prefabIdKind.ToString());

        /// <summary>
        /// Matches by enum name against the serialized pairs on the singleton instance, and returns
        /// the first matching pair's prefab.
        /// </summary>
        private static GameObject GetPrefab(string prefabId) => LatentMonoSingleton<NetworkService>.Instance
                ._prefabIdPairs
                .Find(p => p._prefabIdKind.ToString() == prefabId)
                ._prefab;

        #endregion

        [SerializeField] private List<PrefabIdPair> _prefabIdPairs;

		private static int _roomId;
		/// <summary>
		/// The last requested groups, kept so OnJoinedRoom can apply them again after every room
		/// change.
		/// </summary>
		private static byte[] _interestGroups;
        private static bool IsInRoom => PhotonNetwork.InRoom;

        /// <summary>
        /// Photon callbacks, and so every queued action and event here, only arrive while this
        /// component is enabled.
        /// </summary>
        private void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
		private void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);

        /// <summary>
        /// The pair is added before the request so the join callbacks can find it. OnJoinRoom[^1]
        /// is that same pair. PublishUserId lets other clients read each player's UserId.
        /// </summary>
        private static void JoinRoomImpl(int roomId, Action onSuccess, Action onFail)
		{
            OnJoinRoom.Add(new(onSuccess, onFail));

			string roomName = RoomUtil.GetRoomName(roomId);
            RoomOptions options = new() { PublishUserId = true };

			CallbacksUtil.HandleResult(
				PhotonNetwork.JoinOrCreateRoom(roomName, options, TypedLobby.Default),
                OnJoinRoom, OnJoinRoom[^1], onFail);
		}

        private static void SetInterestGroups(params byte[] groups)
        {
			_interestGroups = groups;
			if (IsInRoom)
			{
				// The empty disable array is passed along with the enable array, so the given
				// groups replace the previous subscription.
				PhotonNetwork.SetInterestGroups(new byte[0], groups);
			}
        }
    }
}
