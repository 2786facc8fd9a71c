namespace CyveVik.App.Modules.Character.Model.Enumerations
{
    /// <summary>
    /// The feature that a feature holder of the character shows (the reactions' buttons name them by index)
    /// </summary>
    public enum FeatureKind
    {
        Selfie
    }
}
