// Stand-in for UnityEngine.Networking.UnityWebRequest: no network. A request reads a local file: a file:// URL,
// or an http(s) URL whose host a setting (Web.Hosts) points at a folder; other hosts fail to connect.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine.Networking {
  public class UnityWebRequest : IDisposable {
    public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

    public UnityWebRequest(string url, DownloadHandler downloadHandler) {
      this.url = url;
      this.downloadHandler = downloadHandler;
    }

    public string url { get; }
    public DownloadHandler downloadHandler { get; set; }
    public bool isDone { get; private set; }
    public float downloadProgress => isDone ? 1f : 0f;
    public Result result { get; private set; } = Result.InProgress;
    public string error { get; private set; }
    public bool isNetworkError => result == Result.ConnectionError;
    public bool isHttpError => result == Result.ProtocolError;

    /// <summary>
    /// Get attaches a plain DownloadHandler here, whereas Unity attaches a DownloadHandlerBuffer,
    /// so a check for that type fails on this handler.
    /// </summary>
    public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandler());

    public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);

    public UnityWebRequestAsyncOperation SendWebRequest() {
      var operation = new UnityWebRequestAsyncOperation(this);
      Engine.Later(() => {
        string path = Web.LocalPath(url);
        if (path is null) {
          Finish(Result.ConnectionError, "Cannot resolve destination host");
        } else if (!File.Exists(path)) {
          Finish(Result.ProtocolError, "HTTP/1.1 404 Not Found");
        } else {
          downloadHandler.Receive(File.ReadAllBytes(path));
          Finish(Result.Success, null);
        }
        operation.isDone = true;
      });
      return operation;
    }

    private void Finish(Result value, string message) {
      result = value;
      error = message;
      isDone = true;
    }

    /// <summary>
    /// Dispose does nothing here, whereas Unity's Dispose frees the request's native resources and
    /// disposes its handlers.
    /// </summary>
    public void Dispose() { }
  }

  public class UnityWebRequestAsyncOperation : AsyncOperation {
    internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;

    public UnityWebRequest webRequest { get; }
  }

  public class DownloadHandler {
    public byte[] data { get; private set; }

    internal virtual void Receive(byte[] bytes) => data = bytes;

    public string text => data is null ? null : System.Text.Encoding.UTF8.GetString(data);
  }

  public sealed class DownloadHandlerBuffer : DownloadHandler { }

  public sealed class DownloadHandlerFile : DownloadHandler {
    private readonly string _path;

    public DownloadHandlerFile(string path) => _path = path;

    internal override void Receive(byte[] bytes) {
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
      File.WriteAllBytes(_path, bytes);
    }
  }

  public sealed class DownloadHandlerTexture : DownloadHandler {
    public Texture2D texture {
      get {
        if (data is null) return null;
        // A blank texture of the image's size (PNG header), else 2x2: nothing is drawn.
        bool png = data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
        return png
          ? new Texture2D(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23])
          : new Texture2D(2, 2);
      }
    }

    public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
  }

  public static class UnityWebRequestTexture {
    public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
  }
}
