/*
 * Lists extended detail choices, with None as 0, the value of an unset field.
 */
namespace PrinoNo.ShadersLib.Enumerations {
    public enum ExtendedDetailKind {
        None,
        Albedo,
        AlbedoNormal,
        AlbedoUniversal,
        AllMaps
    }
}
