/*
 * Collects optional user profile fields through chained setters and then either copies the ones
 * that were set onto a GlobalUserData or packs some of them into a string-keyed dictionary. Each
 * setter only stores its argument and returns the same builder, so calls can be chained in any
 * order and nothing is validated. Both outputs skip values that were never set, so an unset field
 * leaves the target user unchanged or is left out of the dictionary. The two outputs cover
 * different fields: the dictionary has no photo, admin, Photon id or event data, and UpdateUser
 * ignores CustomIsEmailVerified.
 */
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.Core.Services.Auth.Data
{
    public class UserInfoDataBuilder
    {
        internal string FirstName { get; private set; }
        internal string CompanyName { get; private set; }
        internal string Position { get; private set; }
        internal int? PhotonUserId { get; private set; }
        internal UserEventData[] UserEventModels { get; set; }
        internal SignUpMethodType? SignUpMethod { get; private set; }
        internal string PhotoUrl { get; private set; }
        internal bool? IsAdmin { get; private set; }
        internal bool? CustomIsEmailVerified { get; set; }
        internal string CustomPhotoUrl { get; private set; }

        public UserInfoDataBuilder SetFirstName(string firstName)
        {
            FirstName = firstName;
            return this;
        }

        public UserInfoDataBuilder SetCompanyName(string companyName)
        {
            CompanyName = companyName;
            return this;
        }

        public UserInfoDataBuilder SetPosition(string position)
        {
            Position = position;
            return this;
        }

        public UserInfoDataBuilder SetPhotonUserId(int photonUserId)
        {
            PhotonUserId = photonUserId;
            return this;
        }

        public UserInfoDataBuilder SetUserEventModel(UserEventData[] availablePrivateEventsIds)
        {
            UserEventModels = availablePrivateEventsIds;
            return this;
        }

        public UserInfoDataBuilder SetSignUpMethod(SignUpMethodType providerId)
        {
            SignUpMethod = providerId;
            return this;
        }

        public UserInfoDataBuilder SetPhotoUrl(string photoUrl)
        {
            PhotoUrl = photoUrl;
            return this;
        }

        public UserInfoDataBuilder SetIsAdmin(bool isAdmin)
        {
            IsAdmin = isAdmin;
            return this;
        }

        public UserInfoDataBuilder SetCustomIsEmailVerified(bool customIsEmailVerified)
        {
            CustomIsEmailVerified = customIsEmailVerified;
            return this;
        }

        public UserInfoDataBuilder SetCustomPhotoUrl(string customPhotoUrl)
        {
            CustomPhotoUrl = customPhotoUrl;
            return this;
        }

        /// <summary>
        /// Null or empty FirstName, CompanyName and CustomPhotoUrl are skipped. Position and
        /// PhotoUrl are skipped only when null, so setting them to an empty string clears the
        /// user's value.
        /// </summary>
        public void UpdateUser(GlobalUserData user)
        {
            if (!string.IsNullOrEmpty(FirstName))
            {
                user.DisplayName = FirstName;
            }

            if (!string.IsNullOrEmpty(CompanyName))
            {
                user.Company = CompanyName;
            }

            // The nullable type marks "not set", so a Photon id of 0 is still written.
            if (PhotonUserId != null)
            {
                user.PhotonUserId = PhotonUserId.Value;
            }

            if (UserEventModels != null)
            {
                user.UserEventData = UserEventModels;
            }

            if (SignUpMethod != null)
            {
                user.SignUpMethod = SignUpMethod.Value;
            }

            if (Position != null)
            {
                user.Position = Position;
            }

            if (PhotoUrl != null)
            {
                user.PhotoUrl = PhotoUrl;
            }

            if (IsAdmin != null)
            {
                user.IsAdmin = IsAdmin.Value;
            }

            // This runs after the PhotoUrl step, so the custom URL wins when both are set. For
            // example, PhotoUrl "a" and CustomPhotoUrl "b" leave user.PhotoUrl as "b".
            if (!string.IsNullOrEmpty(CustomPhotoUrl))
            {
                user.PhotoUrl = CustomPhotoUrl;
            }
        }

        /// <summary>
        /// Adds a key only for a value that is set. A builder with nothing set returns an empty
        /// dictionary, and a new dictionary is built on each call.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> GetSerializedUserInfoModel()
        {
            var result = new System.Collections.Generic.Dictionary<string, object>();

            if (!string.IsNullOrEmpty(CompanyName))
            {
                result.Add("CompanyName", CompanyName);
            }

            if (SignUpMethod != null)
            {
                // The enum goes in as its member name via ToString, not as its numeric value.
                result.Add("SignUpMethod", SignUpMethod.Value.ToString());
            }

            if (!string.IsNullOrEmpty(FirstName))
            {
                result.Add("FirstName", FirstName);
            }

            if (Position != null)
            {
                result.Add("Position", Position);
            }

            if (CustomIsEmailVerified != null)
            {
                // Stored as a boxed bool, unlike the other entries, which are strings.
                result.Add("CustomIsEmailVerified", CustomIsEmailVerified.Value);
            }

            return result;
        }
    }
}
