// Stand-in for Firebase Authentication (Firebase.Auth), a sign-in service: accounts kept in memory for the run
// (sign up, log in, reset, sign out, profile update); the signed-in user is kept on the machine until sign-out, in
// User.json of the host's data folder (UnityEngine.StandIn.Storage), as the real service keeps it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace Firebase.Auth {
  public sealed class FirebaseAuth {
    private const string UserFile = "User.json";
    private readonly Dictionary<string, (FirebaseUser user, string password)> _accounts =
      new Dictionary<string, (FirebaseUser, string)>(StringComparer.OrdinalIgnoreCase);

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

    public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password) {
      lock (_accounts) {
        if (string.IsNullOrEmpty(email) || !email.Contains("@")) return Fail<FirebaseUser>("The email address is badly formatted.");
        if (password is null || password.Length < 6) return Fail<FirebaseUser>("The password must be 6 characters long or more.");
        if (_accounts.ContainsKey(email)) return Fail<FirebaseUser>("The email address is already in use by another account.");
        var user = new FirebaseUser(Guid.NewGuid().ToString("N").Substring(0, 28), email);
        _accounts[email] = (user, password);
        return Task.FromResult(CurrentUser = user);
      }
    }

    public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password) {
      lock (_accounts) {
        if (!_accounts.TryGetValue(email ?? "", out var account)) return Fail<FirebaseUser>("There is no user record corresponding to this identifier.");
        if (account.password != password) return Fail<FirebaseUser>("The password is invalid or the user does not have a password.");
        return Task.FromResult(CurrentUser = account.user);
      }
    }

    public Task SendPasswordResetEmailAsync(string email) {
      lock (_accounts) {
        return _accounts.ContainsKey(email ?? "") ? Task.CompletedTask : Fail<bool>("There is no user record corresponding to this identifier.");
      }
    }

    public void SignOut() => CurrentUser = null;

    // The host's starting accounts: [{ "UserId", "Email", "Password", "DisplayName", "IsEmailVerified" }].
    public static void LoadAccounts(string json) {
      foreach (JObject a in JArray.Parse(json)) {
        var user = new FirebaseUser((string)a["UserId"], (string)a["Email"]) {
          DisplayName = (string)a["DisplayName"] ?? "", IsEmailVerified = (bool?)a["IsEmailVerified"] ?? false
        };
        DefaultInstance._accounts[user.Email] = (user, (string)a["Password"]);
      }
    }

    internal Task UpdatePassword(FirebaseUser user, string password) {
      lock (_accounts) {
        if (password is null || password.Length < 6) return Fail<bool>("The password must be 6 characters long or more.");
        _accounts[user.Email] = (user, password);
        return Task.CompletedTask;
      }
    }

    // Keeps the signed-in user's profile as it changes.
    internal void Keep(FirebaseUser user) {
      if (user != _currentUser) return;
      Storage.Write(UserFile, user is null ? null : new JObject {
        ["UserId"] = user.UserId, ["Email"] = user.Email, ["DisplayName"] = user.DisplayName,
        ["PhotoUrl"] = user.PhotoUrl?.ToString(), ["IsEmailVerified"] = user.IsEmailVerified
      }.ToString());
    }

    private static FirebaseUser ReadUser() {
      string text = Storage.Read(UserFile);
      if (text is null) return null;
      JObject u = JObject.Parse(text);
      return new FirebaseUser((string)u["UserId"], (string)u["Email"]) {
        DisplayName = (string)u["DisplayName"] ?? "", IsEmailVerified = (bool?)u["IsEmailVerified"] ?? false,
        PhotoUrl = (string)u["PhotoUrl"] is string url ? new Uri(url) : null
      };
    }

    private static Task<T> Fail<T>(string message) => Task.FromException<T>(new FirebaseException(message));
  }

  public sealed class FirebaseUser {
    internal FirebaseUser(string userId, string email) {
      UserId = userId;
      Email = email;
    }

    public string UserId { get; }
    public string Email { get; }
    public string DisplayName { get; internal set; } = "";
    public Uri PhotoUrl { get; internal set; }
    public bool IsEmailVerified { get; internal set; }

    public Task UpdateUserProfileAsync(UserProfile profile) {
      DisplayName = profile.DisplayName ?? DisplayName;
      PhotoUrl = profile.PhotoUrl ?? PhotoUrl;
      FirebaseAuth.DefaultInstance.Keep(this);
      return Task.CompletedTask;
    }

    // The stand-in has no mailbox: the link in the verification email counts as followed.
    public Task SendEmailVerificationAsync() {
      IsEmailVerified = true;
      FirebaseAuth.DefaultInstance.Keep(this);
      return Task.CompletedTask;
    }

    public Task UpdatePasswordAsync(string password) => FirebaseAuth.DefaultInstance.UpdatePassword(this, password);
  }

  public sealed class UserProfile {
    public string DisplayName { get; set; }
    public Uri PhotoUrl { get; set; }
  }

  public sealed class FirebaseException : Exception {
    public FirebaseException(string message) : base(message) { }
  }
}
