using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.App.Modules.World.Model.EnumAttributes
{
    /// <summary>
    /// For special object enum members
    /// </summary>
    public class SpecialObjectEnumAttribute : BaseEnumAttribute
    {
    }
}
