/*
 * Launching data read from JSON: the required app version, the app url, the localizations and
 * option flags, where DisableFb tests its single bit.
 */
using System;
using CyveVik.App.Modules.Launcher.Model.Enumerations;

namespace CyveVik.App.Modules.Launcher.Model.Data
{
    [Serializable]
    public class LaunchingData
    {
        public string Version = string.Empty;
        public string AppUrl = string.Empty;
        public string Localizations = string.Empty;
        public LaunchingOptions Options;

        public bool DisableFb => (Options & LaunchingOptions.DisableFb) != 0;
    }
}
