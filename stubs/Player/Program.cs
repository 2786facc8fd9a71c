// The host stand-in: plays Unity's part for the client. It starts the server stand-in (stubs/Server, loaded from
// content/) unless one answers already, builds the Launching scene, runs frames and takes typed commands, one a line,
// printing what the user would see.
using System;
using System.IO;
using System.Net.Sockets;
using Facebook;
using ServerStandIn;
using UnityEngine.StandIn;

namespace CyveVik.Player {
  public static class Program {
    public static void Main() {
      Start(FindContent());
      // Other users' Players share this world: the frames keep pace with the clock.
      Engine.KeepPace = true;
      var commands = new Commands(Console.Out);
      string line;
      while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
        if (line.Trim().Length == 0) continue;
        Console.WriteLine("> " + line);
        if (!commands.Run(line)) break;
      }
    }

    // The server and the settings of the stand-ins, then the first scene.
    public static void Start(string content) {
      StartServer(content);
      Web.Hosts["static-content-cdn.example"] = Path.Combine(content, "cdn");
      Web.Hosts["graph.facebook.example"] = Path.Combine(content, "facebook");
      Web.Pages["fb-avatar.zmeet.example"] = FacebookAvatarPage.Open;
      ContentAssets.Read(Path.Combine(content, "addressables.json"));
      Assets.Loader = ContentAssets.Load;
      Assets.SceneBuilder = Scenes.Build;
      Scenes.Build("LaunchingScene");
      Engine.Frame();
    }

    // The servers' stand-in, in this process, when none answers at its address (Connection.Address): the Players
    // started meanwhile use it.
    public static void StartServer(string content) {
      if (Connection.Answers()) return;
      try {
        Server.Start(Connection.Address, File.ReadAllText(Path.Combine(content, "database.json")),
          File.ReadAllText(Path.Combine(content, "accounts.json")));
      } catch (SocketException) {
        // Another Player started it at the same moment.
      }
    }

    public static string FindContent() {
      foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
        for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
          string content = Path.Combine(dir.FullName, "content");
          if (File.Exists(Path.Combine(content, "database.json"))) return content;
        }
      }
      throw new DirectoryNotFoundException("content/ was not found above " + Directory.GetCurrentDirectory());
    }
  }
}
