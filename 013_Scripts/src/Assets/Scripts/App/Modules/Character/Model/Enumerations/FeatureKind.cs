namespace CyveVik.App.Modules.Character.Model.Enumerations
{
    /// <summary>
    /// The feature that a feature holder of the character shows (the reactions' buttons name them by index)
    /// </summary>
    public enum FeatureKind
    {
        // The reactions are 0 to 9 (ReactionsHudSubview casts its buttons' index, ten number keys at most): the selfie
        // comes after them
        Selfie = 10
    }
}
