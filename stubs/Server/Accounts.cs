// The server stand-in's sign-in accounts (Firebase Authentication's backend): the starting accounts from JSON text
// [{ "UserId", "Email", "Password", "DisplayName", "IsEmailVerified" }], then those that clients sign up; a user is
// { "UserId", "Email", "DisplayName", "PhotoUrl", "IsEmailVerified" }.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn {
  internal sealed class Accounts {
    private readonly Dictionary<string, (JObject user, string password)> _accounts =
      new Dictionary<string, (JObject, string)>(StringComparer.OrdinalIgnoreCase);

    public void Load(string json) {
      foreach (JObject a in JArray.Parse(json)) {
        var user = new JObject {
          ["UserId"] = a["UserId"], ["Email"] = a["Email"], ["DisplayName"] = (string)a["DisplayName"] ?? "",
          ["PhotoUrl"] = null, ["IsEmailVerified"] = (bool?)a["IsEmailVerified"] ?? false
        };
        _accounts[(string)a["Email"]] = (user, (string)a["Password"]);
      }
    }

    public JObject SignUp(string email, string password) {
      // Any address with an @ in it passes this check, while Firebase Authentication checks the
      // address's format more closely.
      if (string.IsNullOrEmpty(email) || !email.Contains("@")) throw new ArgumentException("The email address is badly formatted.");
      CheckPassword(password);
      if (_accounts.ContainsKey(email)) throw new ArgumentException("The email address is already in use by another account.");
      string id;
      do {
        id = Guid.NewGuid().ToString("N").Substring(0, 28);
      } while (_accounts.Values.Any(a => (string)a.user["UserId"] == id));
      var user = new JObject { ["UserId"] = id, ["Email"] = email, ["DisplayName"] = "", ["PhotoUrl"] = null, ["IsEmailVerified"] = false };
      _accounts[email] = (user, password);
      return new JObject { ["user"] = user };
    }

    public JObject SignIn(string email, string password) {
      (JObject user, string password) account = Find(email);
      if (account.password != password) throw new ArgumentException("The password is invalid or the user does not have a password.");
      return new JObject { ["user"] = account.user };
    }

    public (JObject user, string password) Find(string email) =>
      _accounts.TryGetValue(email ?? "", out var account) ? account
        : throw new ArgumentException("There is no user record corresponding to this identifier.");

    public void SetPassword(string email, string password) {
      CheckPassword(password);
      _accounts[email] = (Find(email).user, password);
    }

    public void SetProfile(string email, JObject profile) {
      JObject user = Find(email).user;
      foreach (string field in new[] { "DisplayName", "PhotoUrl", "IsEmailVerified" }) user[field] = profile[field];
    }

    private static void CheckPassword(string password) {
      if (password is null || password.Length < 6) throw new ArgumentException("The password must be 6 characters long or more.");
    }
  }
}
