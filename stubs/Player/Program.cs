// The host stand-in: plays Unity's part for the client. It starts the server stand-in (stubs/Server, loaded from
// content/) unless one answers already, builds the Launching scene, runs frames and takes typed commands, one a line,
// printing what the user would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using CyveVik.Core.Modules.Localization;
using Facebook;
using ServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;

namespace CyveVik.Player {
  public static class Program {
    public static void Main() {
      Start(FindContent(), FindData());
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

    // The server, the settings of the stand-ins, the data folder that they keep the user's data in, then the first scene.
    public static void Start(string content, string data) {
      StartServer(content);
      Storage.Open(data);
      Web.Hosts["static-content-cdn.example"] = Path.Combine(content, "cdn");
      Web.Hosts["graph.facebook.example"] = Path.Combine(content, "facebook");
      Web.Hosts["www.youtube.com"] = Path.Combine(content, "youtube");
      Web.Pages["fb-avatar.zmeet.example"] = FacebookAvatarPage.Open;
      ContentAssets.Read(Path.Combine(content, "addressables.json"));
      World.Read(Path.Combine(content, "world.json"));
      Assets.Loader = ContentAssets.Load;
      Assets.SceneBuilder = Scenes.Build;
      Scenes.Setups.Clear();
      Scenes.Build("LaunchingScene");
      HoldBuiltInLocalization(File.ReadAllText(Path.Combine(content, "localization.tsv")));
      Engine.Frame();
    }

    // The Launching scene's LocalizationModule holds the app's built-in localization.
    private static void HoldBuiltInLocalization(string text) {
      var module = new GameObject(nameof(LocalizationModule)).AddComponent<LocalizationModule>();
      typeof(LocalizationModule).GetField("_textAssetsLocalizations", BindingFlags.Instance | BindingFlags.NonPublic)
        .SetValue(module, new List<TextAsset> { new TextAsset(text) { name = "Localization" } });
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

    // The Player's data folder, as Unity's persistent data path: CYVEVIK_DATA points it elsewhere (another user).
    public static string FindData() =>
      Environment.GetEnvironmentVariable("CYVEVIK_DATA") ??
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveVik");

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
