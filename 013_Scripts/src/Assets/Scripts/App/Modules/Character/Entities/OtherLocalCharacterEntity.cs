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

        public void UpdateInterestRelated()
        {
            // FILL: show the character while it is of interest to me: in my room's nearby areas (RoomAreaData of both),
            // or when one of us has the global network role; hide it (and its features) otherwise
        }
    }
}
