/*
 * Treats a long as a set of player roles where role id n occupies bit n-1, so role 3 has value 4;
 * ids of zero or below map to no bit and therefore always count as held.
 */
using System;
using System.Collections.Generic;

namespace CyveVik.Core.Model.Common.Utils
{
    public static class PlayerRoleUtil
    {
        public static bool HasPlayerRole(int id, long mask) => id == 0 || Contains(mask, id);

        /// <summary>
        /// An empty list counts as holding all roles, whereas HasAnyPlayerRole on an empty list
        /// returns false.
        /// </summary>
        public static bool HasAllPlayerRoles(List<int> ids, long mask) => ids.Count == 0 || ids.TrueForAll(id => HasPlayerRole(id, mask));
        public static bool HasAnyPlayerRole(List<int> ids, long mask) => ids.Exists(id => HasPlayerRole(id, mask));

        public static bool Contains(long mask, int playerRoleId)
        {
            long value = GetValueForMask(roleId: playerRoleId);
            return (mask & value) == value;
        }

        public static long Add(long mask, int playerRoleId)
        {
            long value = GetValueForMask(roleId: playerRoleId);
            return mask | value;
        }

        public static long Remove(long mask, int playerRoleId)
        {
            long value = GetValueForMask(roleId: playerRoleId);
            // Clears only the role's bit: mask 0b1011 with role 2 removed gives 0b1001.
            return mask & (mask ^ value);
        }

        private static long GetValueForMask(int roleId) => roleId <= 0 ? 0 : (long)Math.Pow(2, roleId - 1);
    }
}
