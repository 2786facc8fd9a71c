namespace PrinoNo.CoreLib.Enumerations
{
    public enum BuildKind
    {
        Dev,
        PreProd,
        Prod,
    }
}
