namespace CyveVik.Core.Model.Common.EnumAttributes.PlayerRole
{
    /// <summary>
    /// Empty enum container bound to PlayerRoleEnumAttribute, inheriting all of its behaviour.
    /// </summary>
    public class PlayerRoleEnumContainer : PrinoNo.EnumLib.Model.EnumAttributes.BaseEnumContainer<PlayerRoleEnumAttribute>
    {
    }
}
