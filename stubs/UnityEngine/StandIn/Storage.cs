// The setting of the stand-ins that keep data on the machine as the real ones do (PlayerPrefs, the signed-in user
// of the sign-in service): the host's data folder, opened at each start. With no folder, nothing is kept.
using System;
using System.IO;

namespace UnityEngine.StandIn {
  public static class Storage {
    public static string Folder { get; private set; }

    // Told when the host opens a folder: the stand-ins read again what it keeps.
    internal static event Action Opened = () => { };

    public static void Open(string folder) {
      Folder = folder;
      Opened();
    }

    internal static string Read(string name) {
      string path = Folder is null ? null : Path.Combine(Folder, name);
      return path != null && File.Exists(path) ? File.ReadAllText(path) : null;
    }

    // Keeps the text under the name; null forgets it.
    internal static void Write(string name, string text) {
      if (Folder is null) return;
      string path = Path.Combine(Folder, name);
      if (text is null) {
        File.Delete(path);
        return;
      }
      Directory.CreateDirectory(Folder);
      File.WriteAllText(path, text);
    }
  }
}
