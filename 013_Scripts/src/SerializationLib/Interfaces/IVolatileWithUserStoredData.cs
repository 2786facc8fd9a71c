/*
 * Lets a volatile object expose its UserStoredData entries as a sequence;
 * IVolatileNeedSetBadgeData builds on this contract.
 */
using System.Collections.Generic;
using CyveVik.Libs.SerializationLib.Data.Stored.User;

namespace CyveVik.Libs.SerializationLib.Interfaces
{
    public interface IVolatileWithUserStoredData
    {
        IEnumerable<UserStoredData> GetUserStored();
    }
}
