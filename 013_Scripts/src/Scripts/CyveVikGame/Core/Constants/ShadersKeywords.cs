/*
 * Shader keyword names, here the keyword for detail maps.
 */
namespace CyveVik.Core.Constants
{
    public static class ShadersKeywords
    {
        public const string DetailMaps = "_DETAIL_MULX2";
    }
}
