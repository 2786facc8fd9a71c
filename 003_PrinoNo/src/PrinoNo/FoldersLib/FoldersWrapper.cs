/*
 * Finds the user's downloads folder. On Windows it asks the shell's known-folder call, and on
 * Linux it reads the XDG user-dirs file. On other platforms, or when those fail, it falls back to
 * Downloads under the home folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PrinoNo.FoldersLib {
  public static class FoldersWrapper {
    private const string Downloads = nameof(Downloads);
    private const string XdgDownloadDirKey = "XDG_DOWNLOAD_DIR=";
    private static readonly Guid DownloadsFolderId = new Guid("374DE290-123F-4565-9164-39C4925E467B");

    public static string GetDownloadsPath() {
      var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) {
        // Zero means success. The shell allocates the returned string, so it is copied first and
        // then freed with FreeCoTaskMem.
        if (SHGetKnownFolderPath(DownloadsFolderId, 0, IntPtr.Zero, out var pathPointer) == 0) {
          var path = Marshal.PtrToStringUni(pathPointer);
          Marshal.FreeCoTaskMem(pathPointer);
          return path;
        }
      } else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) {
        var userDirsPath = Path.Combine(home, ".config", "user-dirs.dirs");
        if (File.Exists(userDirsPath)) {
          foreach (var line in File.ReadAllLines(userDirsPath)) {
            if (line.StartsWith(XdgDownloadDirKey)) {
              // The first line with the key wins. For example, XDG_DOWNLOAD_DIR="$HOME/Dl" with
              // home /home/u gives /home/u/Dl.
              return line.Substring(XdgDownloadDirKey.Length).Trim('"').Replace("$HOME", home);
            }
          }
        }
      }

      return Path.Combine(home, Downloads);
    }

    [DllImport("shell32.dll")]
    private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid folderId, uint flags,
      IntPtr token, out IntPtr path);
  }
}
