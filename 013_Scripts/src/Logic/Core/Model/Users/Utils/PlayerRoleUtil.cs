/*
 * Tests role ids against a role mask, with id 0 counting as held for every mask. So {0, 9} passes
 * HasAnyPlayerRole for any mask, while an empty list passes HasAllPlayerRoles and fails
 * HasAnyPlayerRole.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Core.Model.Users.Utils
{
    public static class PlayerRoleUtil
    {
        public static bool HasPlayerRole(int id, long mask)
        {
            return id == 0 || BitMaskUtil.Contains(mask, id);
        }

        public static bool HasAllPlayerRoles(List<int> ids, long mask)
        {
            return ids.Count == 0 || ids.TrueForAll(id => HasPlayerRole(id, mask));
        }

        public static bool HasAnyPlayerRole(List<int> ids, long mask)
        {
            return ids.Exists(id => HasPlayerRole(id, mask));
        }
    }
}
