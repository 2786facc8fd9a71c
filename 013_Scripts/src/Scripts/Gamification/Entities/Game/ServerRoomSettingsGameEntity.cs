/*
 * A settings-stored game entity whose settings id is picked from the server room data enum.
 * Settings arrival and requests are left to subclasses.
 */
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Room;
using CyveVik.Core.Model.Common.EnumAttributes.Firestore;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Gamification.Entities.Game
{
    public abstract class ServerRoomSettingsGameEntity<T> : SettingsStoredGameEntity where T : ServerRoomData, new()
    {
        [ServerRoomDataEnum]
        [UnityEngine.SerializeField]
        private int _settingsDataId;

        public override int SettingsDataId => _settingsDataId;
    }
}
