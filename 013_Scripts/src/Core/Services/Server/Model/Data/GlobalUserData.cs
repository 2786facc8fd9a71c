/*
 * Plain user record, not Firestore-mapped, that gathers profile strings, a numeric Photon id,
 * per-event data, the sign-up method and three flags.
 */
using CyveVik.Core.Services.Auth;

namespace CyveVik.Core.Services.Server.Model.Data
{
    public class GlobalUserData
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public string Company { get; set; }
        public string Position { get; set; }
        public string PhotoUrl { get; set; }
        public int PhotonUserId { get; set; }
        /// <summary>
        /// Defaults to an empty array, so it is null only if null is assigned.
        /// </summary>
        public UserEventData[] UserEventData { get; set; } = new UserEventData[0];
        public SignUpMethodType SignUpMethod { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsGuestUser { get; set; }
        public bool IsEmailVerified { get; set; }
    }
}
