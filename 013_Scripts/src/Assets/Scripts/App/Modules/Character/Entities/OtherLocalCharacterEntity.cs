using CyveVik.Core.Model.Users;
using CyveVik.Core.Model.Users.Data;

namespace CyveVik.App.Modules.Character.Entities
{
    /// <summary>
    /// Entity of local character of another player, moved by that player's network character
    /// </summary>
    public class OtherLocalCharacterEntity : BaseLocalCharacterEntity
    {
        public void HandleSit(SitData data)
        {
            if (data.IsSit)
            {
                ApplyTakeSeat(data.SitPose);
            }
            else
            {
                ApplyFreeSeat();
            }
        }

        // Shown while in my room (Photon's room, whose areas near mine bring its moves) or when one of us sees all
        public void UpdateInterestRelated()
        {
            var isOfInterest = UsersModel.HasCurrentGlobalNetworkRole
                || UsersModel.HasGlobalNetworkRole(UserId)
                || UsersModel.GetRoomAreaData(UserId).RoomId == UsersModel.CurrentRoomArea.RoomId;

            if (!isOfInterest)
            {
                HideFeatures();
            }

            gameObject.SetActive(isOfInterest);
        }
    }
}
