/*
 * Short prefixes for server and session network properties. They match the sr and ss segments in
 * channel names.
 */
namespace CyveVik.Core.Services.Network.Constants
{
    public static class Properties
    {
        public const string ServerPrefix = "sr";
        public const string SessionPrefix = "ss";
    }
}
