/*
 * Holds the build kind and its text form; GetAsText lowercases the enum name, so Prod becomes
 * "prod".
 */
using PrinoNo.CoreLib.Enumerations;

namespace PrinoNo.CoreLib.Constants {
    public static class CoreLibSettings {
        public const BuildKind BuildKind = Enumerations.BuildKind.Prod;

        public static readonly string BuildKindText = GetAsText(Enumerations.BuildKind.Prod);

        public static string GetAsText(BuildKind buildKind) => buildKind.ToString().ToLower();
    }
}
