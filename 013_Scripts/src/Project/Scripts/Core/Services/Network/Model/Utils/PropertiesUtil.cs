/*
 * Builds the custom property keys for stored data and the initial property table for the current
 * user. A key is a prefix, "sr" for server data or "ss" for session data, followed by the data id,
 * so server data 4 is stored under "sr4". The table holds the serialized user data for every
 * server and session data id that has a value.
 */
using ExitGames.Client.Photon;
using System;
using CyveVik.Core.Model.Users;
using CyveVik.Libs.SerializationLib.Data;
using CyveVik.Libs.SerializationLib.EnumAttributes;
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Core.Services.Network.Model.Utils
{
    public static class PropertiesUtil
    {
        private const string
            ServerPropPrefix = "sr", SessionPropPrefix = "ss";

        public static string GetServerPropertyName(int dataId) =>
            $"{ServerPropPrefix}{dataId}";

        public static string GetSessionPropertyName(int dataId) =>
            $"{SessionPropPrefix}{dataId}";

        public static Hashtable InitPropertiesFromUsersModel()
        {
			int serverEnumCount = EnumModel.GetEnumCount<ServerUserDataEnumAttribute>();
            int sessionEnumCount = EnumModel.GetEnumCount<SessionUserDataEnumAttribute>();

			// The capacity is the total number of data ids, which is the most entries the table
			// can receive.
			var hashtable = new Hashtable(serverEnumCount + sessionEnumCount);

			AddProperties(serverEnumCount, hashtable,
				GetServerPropertyName, UsersModel.GetOrNullServer);
            AddProperties(sessionEnumCount, hashtable,
				GetSessionPropertyName, UsersModel.GetOrNullSession);

			return hashtable;
        }

        private static void AddProperties(int num, Hashtable hashtable,
            Converter<int, string> converter, Func<int, int, UserStoredData> funcData)
        {
            // Ids with no stored data for the current user get no key at all.
            for (int i = 0; i < num; i++)
            {
                var data = funcData(UsersModel.CurrentUserId, i);
                if (data != null)
                {
					string id = converter(i);
					hashtable[id] = SerializedData.Serialize(data);
                }
            }
        }
    }
}
