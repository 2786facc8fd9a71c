namespace CyveVik.App.Modules.Character.Model.Enumerations
{
    /// <summary>
    /// The character's animator action state (the ActionState parameter) that activities set
    /// </summary>
    public enum CharacterActionState
    {
        None,
        Custom0
    }
}
