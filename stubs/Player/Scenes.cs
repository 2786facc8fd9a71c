// The host's scene building: a scene key names its app (LaunchingApp for the start, "PreparingScene" ->
// PreparingApp, "GameScene" -> GameApp ...); the scene holds the app object with its component, the app's screens
// as hidden children, the popups containers of its screens (GamePopups, VoicePopups in the Game scene), what the
// Launching scene (the language dropdown of SelectLanguageScreen) and the Game scene (GameScene) hold besides, the
// objects that hold its world's data (World) and, in the first scene, the BasicPopups object (later scenes are loaded
// beside it). The lines that set up a scene's objects before it is built
// (`add`, `set`) run as it is built, before its app starts.
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.App.Apps.Launching;
using CyveVik.App.Screens.Common.Popups;
using CyveVik.App.Screens.Launching.SelectLanguage;
using CyveVik.Core.Modules.Localization.Components.Helpers;
using PrinoNo.AssFramework.App;
using PrinoNo.AssFramework.App.Screens;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace CyveVik.Player {
  public static class Scenes {
    internal static readonly Type[] ProjectTypes = typeof(LaunchingApp).Assembly.GetTypes();
    internal static readonly List<(string app, Action setup)> Setups = new List<(string, Action)>();

    public static void Build(string key) {
      string appName = key.EndsWith("Scene") ? key.Substring(0, key.Length - "Scene".Length) + "App" : key;
      Type appType = ProjectTypes.FirstOrDefault(t => t.Name == appName && typeof(BaseApp).IsAssignableFrom(t) && !t.IsAbstract)
        ?? throw new InvalidOperationException($"The scene '{key}' can't be built: there is no app '{appName}'.");

      if (Object.FindObjectOfType<BasicPopups>() == null) new GameObject(nameof(BasicPopups)).AddComponent<BasicPopups>();
      foreach (Type popupsType in ProjectTypes.Where(t => IsPopupsOf(t, appType)).OrderBy(t => t.Name)) {
        new GameObject(popupsType.Name).AddComponent(popupsType);
      }

      World.Hold(key);

      var app = new GameObject(appType.Name);
      app.SetActive(false);
      app.AddComponent(appType);
      foreach (Type screenType in ProjectTypes.Where(t => IsScreenOf(t, appType)).OrderBy(t => t.Name)) {
        var screen = new GameObject(screenType.Name);
        screen.SetActive(false);
        screen.transform.SetParent(app.transform, false);
        screen.AddComponent(screenType);
      }
      if (appType == typeof(LaunchingApp)) {
        var languages = new GameObject(nameof(LocalizationDropdownHelper));
        languages.transform.SetParent(app.transform.Find(nameof(SelectLanguageScreen)), false);
        languages.AddComponent<LocalizationDropdownHelper>();
      }
      if (appType.Name == "GameApp") GameScene.Hold();
      foreach ((string, Action) setup in Setups.Where(s => s.app == appType.Name).ToList()) {
        Setups.Remove(setup);
        setup.Item2();
      }
      app.SetActive(true);
    }

    // The popups containers of a scene's screens: CyveVik.App.Screens.<Scene>...*Popups, the scene named as its app.
    private static bool IsPopupsOf(Type type, Type appType) {
      string screensNamespace = "CyveVik.App.Screens." + appType.Name.Substring(0, appType.Name.Length - "App".Length) + ".";
      return !type.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Name.EndsWith("Popups")
        && (type.Namespace ?? "").StartsWith(screensNamespace);
    }

    // Keeps the setup of an app whose scene is not built yet for when it is built; false for another object.
    public static bool Later(string appName, Action setup) {
      if (Engine.Roots.Any(r => r.name == appName) || !ProjectTypes.Any(t => t.Name == appName && typeof(BaseApp).IsAssignableFrom(t))) return false;
      Setups.Add((appName, setup));
      return true;
    }

    private static bool IsScreenOf(Type type, Type appType) {
      if (type.IsAbstract || !typeof(BaseScreen).IsAssignableFrom(type)) return false;
      for (Type t = type; t != null; t = t.BaseType) {
        if (t.IsGenericType && t.GetGenericArguments().Contains(appType)) return true;
      }
      return false;
    }
  }
}
