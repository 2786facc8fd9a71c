/*
 * Room names are the decimal text of integer room ids, in both directions.
 */
namespace CyveVik.Core.Services.Network.Model.Utils
{
    public static class RoomUtil
    {
        public static string GetRoomName(int roomId) =>
            roomId.ToString();

        public static int GetRoomId(string roomName) =>
            int.Parse(roomName);
    }
}
