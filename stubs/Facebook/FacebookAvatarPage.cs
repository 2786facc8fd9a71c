// Stand-in for the Facebook sign-in page that standalone builds open in the browser (a sign-in service): the user
// "signs in on Facebook", and the page puts the user's avatar url into the database (fbAvatarUrls/{userId}),
// as the real page's backend does. The picture is served from content/facebook (a blank placeholder).
using System;
using System.Collections.Generic;
using System.Web;
using Firebase.Firestore;

namespace Facebook {
  public static class FacebookAvatarPage {
    public static void Open(Uri page) {
      string userId = HttpUtility.ParseQueryString(page.Query)["userId"];
      if (string.IsNullOrEmpty(userId)) return;
      string facebookId = ((uint)userId.GetHashCode()).ToString();
      FirebaseFirestore.DefaultInstance.Collection("fbAvatarUrls").Document(userId)
        .SetAsync(new Dictionary<string, object> { { "Url", $"https://graph.facebook.example/picture.png?id={facebookId}" } });
    }
  }
}
