using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.App.Modules.World.Model.EnumAttributes
{
    /// <summary>
    /// For VideoStreamEnum enum container instances
    /// </summary>
    public class VideoStreamEnumContainer : BaseEnumContainer<VideoStreamEnumAttribute> { }

}
