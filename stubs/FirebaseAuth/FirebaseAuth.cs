// Stand-in for Firebase Authentication (Firebase.Auth), a sign-in service: the accounts are kept by the server
// stand-in (stubs/Server) for every client (sign up, log in, reset, sign out, profile update); the signed-in user is
// kept on the machine until sign-out, in User.json of the host's data folder (UnityEngine.StandIn.Storage), as the real
// service keeps it.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ServerStandIn;
using UnityEngine.StandIn;

namespace Firebase.Auth {
  public sealed class FirebaseAuth {
    private const string UserFile = "User.json";
    private readonly object _gate = new object();
    private Connection _server;

    public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

    private FirebaseUser _currentUser;

    private FirebaseAuth() {
      Storage.Opened += () => _currentUser = ReadUser();
      _currentUser = ReadUser();
    }

    public FirebaseUser CurrentUser {
      get => _currentUser;
      private set {
        _currentUser = value;
        Keep(value);
      }
    }

    public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password) => SignIn("auth.signUp", email, password);

    public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password) => SignIn("auth.signIn", email, password);

    public Task SendPasswordResetEmailAsync(string email) => Run(() => Ask("auth.reset", email));

    public void SignOut() => CurrentUser = null;

    /// <summary>
    /// Finishes before returning, so the task is already complete; the SDK's task completes later,
    /// after the service replies.
    /// </summary>
    private Task<FirebaseUser> SignIn(string op, string email, string password) {
      try {
        var user = FirebaseUser.From((JObject)Ask(op, email, password)["user"]);
        return Task.FromResult(CurrentUser = user);
      } catch (FirebaseException e) {
        return Task.FromException<FirebaseUser>(e);
      }
    }

    /// <summary>
    /// No recent sign-in is demanded here, while the SDK can fail a password change that needs one.
    /// </summary>
    internal Task UpdatePassword(FirebaseUser user, string password) => Run(() => Ask("auth.password", user.Email, password));

    internal Task UpdateProfile(FirebaseUser user) {
      Keep(user);
      return Run(() => Ask("auth.profile", user.Email, null, Profile(user)));
    }

    private static JObject Profile(FirebaseUser user) => new JObject {
      ["DisplayName"] = user.DisplayName, ["PhotoUrl"] = user.PhotoUrl?.ToString(), ["IsEmailVerified"] = user.IsEmailVerified
    };

    // Keeps the signed-in user's profile as it changes.
    private void Keep(FirebaseUser user) {
      if (user != _currentUser) return;
      JObject kept = user is null ? null : Profile(user);
      if (kept != null) {
        kept["UserId"] = user.UserId;
        kept["Email"] = user.Email;
      }
      Storage.Write(UserFile, kept?.ToString());
    }

    private static FirebaseUser ReadUser() {
      string text = Storage.Read(UserFile);
      return text is null ? null : FirebaseUser.From(JObject.Parse(text));
    }

    private static Task Run(Action ask) {
      try {
        ask();
        return Task.CompletedTask;
      } catch (FirebaseException e) {
        return Task.FromException(e);
      }
    }

    // The server's errors come back as the service's own.
    private JObject Ask(string op, string email, string password = null, JObject user = null) {
      try {
        lock (_gate) {
          if (_server is null || !_server.IsOpen) _server = Connection.Open() ?? throw new IOException("No sign-in server answers at " + Connection.Address + ".");
        }
        return _server.Ask(new JObject { ["op"] = op, ["email"] = email, ["password"] = password, ["user"] = user });
      } catch (Exception e) when (e is ServerException || e is IOException || e is TimeoutException) {
        throw new FirebaseException(e.Message);
      }
    }
  }

  public sealed class FirebaseUser {
    internal FirebaseUser(string userId, string email) {
      UserId = userId;
      Email = email;
    }

    public string UserId { get; }
    public string Email { get; }
    public string DisplayName { get; internal set; } = "";
    public Uri PhotoUrl { get; private set; }
    public bool IsEmailVerified { get; internal set; }

    // A user as the server keeps it: { "UserId", "Email", "DisplayName", "PhotoUrl", "IsEmailVerified" }.
    internal static FirebaseUser From(JObject user) => new FirebaseUser((string)user["UserId"], (string)user["Email"]) {
      DisplayName = (string)user["DisplayName"] ?? "", IsEmailVerified = (bool)user["IsEmailVerified"],
      PhotoUrl = user["PhotoUrl"]?.Type == JTokenType.String ? new Uri((string)user["PhotoUrl"]) : null
    };

    public Task UpdateUserProfileAsync(UserProfile profile) {
      DisplayName = profile.DisplayName ?? DisplayName;
      PhotoUrl = profile.PhotoUrl ?? PhotoUrl;
      return FirebaseAuth.DefaultInstance.UpdateProfile(this);
    }

    // The stand-in has no mailbox: the link in the verification email counts as followed.
    public Task SendEmailVerificationAsync() {
      IsEmailVerified = true;
      return FirebaseAuth.DefaultInstance.UpdateProfile(this);
    }

    public Task UpdatePasswordAsync(string password) => FirebaseAuth.DefaultInstance.UpdatePassword(this, password);
  }

  public sealed class UserProfile {
    public string DisplayName { get; set; }
    public Uri PhotoUrl { get; set; }
  }

  /// <summary>
  /// Carries only a message here; the SDK's FirebaseException also gives an ErrorCode.
  /// </summary>
  public sealed class FirebaseException : Exception {
    public FirebaseException(string message) : base(message) { }
  }
}
