/*
 * Tag names for finding cameras and the world object. MainCamera matches Unity's built-in main
 * camera tag.
 */
namespace CyveVik.Core.Constants
{
    public static class Tags
    {
        public const string CameraMain = "MainCamera";
        public const string CameraMap = "CameraMap";
        public const string CameraRecordUi = "CameraRecordUi";
        
        public const string World = "World";
    }
}
