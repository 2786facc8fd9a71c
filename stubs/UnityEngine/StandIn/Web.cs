// The setting of the web stand-in: which local folder serves each host that the code names.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn {
  public static class Web {
    public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    // The pages that stand in for the sites the browser opens (Application.OpenURL), by host.
    public static readonly Dictionary<string, Action<Uri>> Pages = new Dictionary<string, Action<Uri>>(StringComparer.OrdinalIgnoreCase);

    internal static string LocalPath(string url) {
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return null;
      if (uri.IsFile) return uri.LocalPath;
      return Hosts.TryGetValue(uri.Host, out string folder)
        ? System.IO.Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'))
        : null;
    }
  }
}
