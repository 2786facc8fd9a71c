/*
 * Extends the user-stored-data contract with a setter taking one UserStoredData for badge data.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Libs.SerializationLib.Interfaces
{
    public interface IVolatileNeedSetBadgeData : IVolatileWithUserStoredData
    {
        void SetBadgeData(UserStoredData data);
    }
}
