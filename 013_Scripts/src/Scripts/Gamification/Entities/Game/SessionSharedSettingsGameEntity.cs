/*
 * A settings-stored game entity whose settings id is picked from the session shared data enum,
 * with arrival logic left to subclasses.
 */
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Shared;
using CyveVik.Core.Model.Common.EnumAttributes.Firestore;

namespace CyveVik.Gamification.Entities.Game
{
    public abstract class SessionSharedSettingsGameEntity<T> : SettingsStoredGameEntity where T : SessionSharedData, new()
    {
        [SessionSharedDataEnum]
        [UnityEngine.SerializeField]
        private int _settingsDataId;

        public override int SettingsDataId => _settingsDataId;
    }
}
