using PrinoNo.EnumLib.Model.EnumAttributes;

namespace CyveVik.Core.Systems.Navigation.Model.EnumAttributes
{
    /// <summary>
    /// For LocationEnum enum members
    /// </summary>
    public class LocationEnumAttribute : BaseEnumAttribute
    {
    }
}
