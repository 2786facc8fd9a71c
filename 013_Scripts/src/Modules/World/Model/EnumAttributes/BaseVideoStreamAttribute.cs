using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.App.Modules.World.Model.EnumAttributes
{
    /// <summary>
    /// For VideoStreamEnum enum members
    /// </summary>
    public class VideoStreamEnumAttribute : BaseEnumAttribute
    {
    }
}
