/*
 * Classifies the running platform from Application.platform into iOS, Android, Windows and macOS
 * player checks, grouped into mobile and desktop.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class ApplicationUtil {
    public static bool IsMobileCompilationPlatform => IsIosCompilationPlatform || IsAndroidCompilationPlatform;

    public static bool IsDesktopCompilationPlatform => IsWinCompilationPlatform || IsOsxCompilationPlatform;

    public static bool IsIosCompilationPlatform => CompilationPlatform == RuntimePlatform.IPhonePlayer;

    public static bool IsAndroidCompilationPlatform => CompilationPlatform == RuntimePlatform.Android;

    public static bool IsWinCompilationPlatform => CompilationPlatform == RuntimePlatform.WindowsPlayer;

    public static bool IsOsxCompilationPlatform => CompilationPlatform == RuntimePlatform.OSXPlayer;

    /// <summary>
    /// This is the runtime platform, so in the editor it is an editor value and every player check
    /// here is false.
    /// </summary>
    public static RuntimePlatform CompilationPlatform => Application.platform;
  }
}
