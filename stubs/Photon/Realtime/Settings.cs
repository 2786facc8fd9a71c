// Stand-in for Photon Realtime's settings and small types: AppSettings (the app version keeps clients of other
// versions apart), AuthenticationValues, RoomOptions, EnterRoomParams, TypedLobby, FriendInfo, RegionHandler, the
// client's states and the causes of a disconnect.
namespace Photon.Realtime {
  public class AppSettings {
    public string AppIdChat;
    public string AppVersion;
  }

  public class AuthenticationValues {
    public AuthenticationValues(string userId) {
      UserId = userId;
    }

    internal string UserId { get; set; }
  }

  public class RoomOptions {
    // Whether the room's players see each other's user ids.
    public bool PublishUserId { get; set; }
  }

  public class EnterRoomParams {
    public string RoomName;
    public RoomOptions RoomOptions;
  }

  public class TypedLobby {
    public static readonly TypedLobby Default = new TypedLobby();
  }

  // The stand-in's server keeps no friend lists and has one region: these only appear in the callbacks' signatures.
  public class FriendInfo { }

  public class RegionHandler { }

  public enum ClientState {
    Disconnected,
    ConnectingToMasterServer,
    ConnectedToMasterServer,
    Joining,
    Joined,
    Leaving
  }

  public enum DisconnectCause {
    ExceptionOnConnect,
    DisconnectByClientLogic,
    DisconnectByServerLogic
  }
}
