using UnityEngine;

namespace PrinoNo.CoreLib.Constants {
    public static class CoreLibPrefixes {
        private static bool IsWindows =>
                Application.platform == RuntimePlatform.WindowsPlayer
             || Application.platform == RuntimePlatform.WindowsEditor;

        public static string File => IsWindows
                ? "file:///"
                : "file://";
    }
}
