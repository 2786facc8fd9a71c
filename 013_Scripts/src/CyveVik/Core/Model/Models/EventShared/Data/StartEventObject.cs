/*
 * ScriptableObject asset holding start-up data for one user and one event: identity and profile
 * fields, the player role mask, asset addresses, event version and localization settings.
 * EventSharedModel reads _eventId and _eventVersion from it.
 */
using UnityEngine;

namespace CyveVik.Core.Model.Models.EventShared.Data
{
    [CreateAssetMenu(fileName = "StartEventObject.asset", menuName = "zMEET/StartEventObject")]
    public class StartEventObject : ScriptableObject
    {
        public int _userId;

        public string _userName;
        public string _userPosition;
        public string _userCompany;
        public string _userPhotoUrl;

        public long _userPlayerRolesMask;
        public string _userEmail;

        public int _eventId;
        public string _eventLocalizationNames;

        public string _dependenciesObjectAddress;
        public string _localizationAddress;
        public string _characterAssetsAddress;
        public string _preparingSceneAddress;
        public string _gameSceneAddress;

        public int _eventVersion;
        public int _localizationLanguage;
        public string _localizations;
    }
}
