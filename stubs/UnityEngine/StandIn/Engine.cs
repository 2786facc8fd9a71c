// The frame loop of the Unity stand-in: it sends the scripts' messages in Unity's order (FixedUpdate once a frame, the
// frame step being the physics step), moves the bodies and agents, runs coroutines, destroys objects at the end of the
// frame and advances time by a fixed step. The host (stubs/Player, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn {
  public static class Engine {
    public const float FrameStep = 1f / 30f;
    internal static readonly List<GameObject> Objects = new List<GameObject>();
    private static readonly List<(Object target, float time)> Destroys = new List<(Object, float)>();
    private static readonly List<(float time, Action action)> Timed = new List<(float, Action)>();
    private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

    public static bool QuitRequested { get; internal set; }

    // Set by the host: Run's frames keep pace with the clock (a run of two seconds lasts two seconds).
    public static bool KeepPace { get; set; }

    // The engine's own components that move their objects each frame (bodies, navigation agents).
    internal interface ISimulated {
      void Step(float time);
    }

    // The network clients' work each frame: what the servers sent reaches the callback targets here.
    internal static event Action Networking;

    public static IEnumerable<GameObject> Roots => Objects.Where(go => go && go.transform.parent is null).ToList();

    public static void Frame() {
      Time.Advance(FrameStep);
      Input.BeginFrame();
      foreach ((float time, Action action) due in Timed.Where(t => t.time <= Time.time).ToList()) {
        Timed.Remove(due);
        due.action();
      }
      Networking?.Invoke();
      foreach (MonoBehaviour behaviour in Behaviours()) {
        if (!behaviour.Started && behaviour.isActiveAndEnabled) {
          behaviour.Started = true;
          if (Send(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
        }
      }
      foreach (MonoBehaviour behaviour in Behaviours()) {
        if (behaviour.Started && behaviour.isActiveAndEnabled) Send(behaviour, "FixedUpdate");
      }
      foreach (GameObject go in Objects.ToArray().Where(go => go && go.activeInHierarchy)) {
        foreach (ISimulated simulated in go.Components.OfType<ISimulated>().ToList()) simulated.Step(FrameStep);
      }
      foreach (MonoBehaviour behaviour in Behaviours()) {
        if (behaviour.Started && behaviour.isActiveAndEnabled) Send(behaviour, "Update");
      }
      Coroutines.Resume(false);
      foreach (MonoBehaviour behaviour in Behaviours()) {
        if (behaviour.Started && behaviour.isActiveAndEnabled) Send(behaviour, "LateUpdate");
      }
      Coroutines.Resume(true);
      foreach ((Object target, float time) in Destroys.Where(d => d.time <= Time.time).ToList()) {
        Destroys.Remove((target, time));
        DestroyNow(target);
      }
    }

    public static void Run(float seconds) {
      var clock = System.Diagnostics.Stopwatch.StartNew();
      float start = Time.time;
      for (float end = Time.time + seconds - FrameStep / 2; Time.time < end && !QuitRequested;) {
        Frame();
        int ahead = (int)((Time.time - start) * 1000 - clock.ElapsedMilliseconds);
        if (KeepPace && ahead > 0) System.Threading.Thread.Sleep(ahead);
      }
    }

    // Work that an asynchronous operation finishes in a later frame, as Unity's player loop does.
    internal static void Later(Action action, float delay = 0f) => Timed.Add((Time.time + delay, action));

    // A key pressed in the next frame and let go after that frame or, held, after the seconds given.
    public static void PressKey(KeyCode key, float seconds = 0f) => Input.Press(key, seconds);

    // The pointer moved to a point of the screen (pixels from its bottom left corner), the scroll wheel turned.
    public static void PointAt(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

    public static void Scroll(float delta) => Input.Scroll(delta);

    public static void Reset() {
      // Objects that the destroyed ones make as they go (a singleton that an OnDisable asks for) go too.
      for (var roots = Roots.ToList(); roots.Count > 0; roots = Roots.ToList()) roots.ForEach(DestroyNow);
      Objects.Clear();
      Destroys.Clear();
      Timed.Clear();
      Coroutines.Clear();
      Time.Reset();
      QuitRequested = false;
    }

    private static List<MonoBehaviour> Behaviours() =>
      Objects.ToArray().Where(go => go).SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();

    internal static object Send(object target, string message) {
      Type type = target.GetType();
      if (!Messages.TryGetValue((type, message), out MethodInfo method)) {
        for (Type t = type; method is null && t != null && t != typeof(Object); t = t.BaseType) {
          method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, Type.EmptyTypes, null);
        }
        Messages[(type, message)] = method;
      }
      try {
        return method?.Invoke(target, null);
      } catch (TargetInvocationException e) {
        Debug.LogException(e.InnerException);
        return null;
      }
    }

    internal static void Added(Component component) {
      if (component is Behaviour behaviour && component.gameObject.activeInHierarchy) {
        Awake(behaviour);
      }
    }

    private static void Awake(Behaviour behaviour) {
      if (!behaviour.Awoken) {
        behaviour.Awoken = true;
        Send(behaviour, "Awake");
      }
      if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, "OnEnable");
    }

    internal static void ActivationChanged(GameObject go, bool active) {
      foreach (Behaviour behaviour in InActiveHierarchy(go)) {
        if (!behaviour) continue;
        if (active) {
          if (behaviour.gameObject.activeInHierarchy) Awake(behaviour);
        } else {
          Disable(behaviour);
        }
      }
    }

    private static void Disable(Behaviour behaviour) {
      if (behaviour.Awoken && behaviour.enabled) Send(behaviour, "OnDisable");
      if (behaviour is MonoBehaviour mono) Coroutines.StopAll(mono);
    }

    private static List<Behaviour> InActiveHierarchy(GameObject go) {
      var found = new List<Behaviour>(go.Components.OfType<Behaviour>());
      foreach (Transform child in go.transform.Children.ToList()) {
        if (child.gameObject.activeSelf) found.AddRange(InActiveHierarchy(child.gameObject));
      }
      return found;
    }

    internal static void ScheduleDestroy(Object target, float delay) => Destroys.Add((target, Time.time + delay));

    internal static void DestroyNow(Object target) {
      if (target is null || target.IsDestroyed) return;
      switch (target) {
        case GameObject go:
          List<Behaviour> behaviours = go.activeSelf ? InActiveHierarchy(go) : new List<Behaviour>();
          if (go.activeInHierarchy) behaviours.ForEach(Disable);
          foreach (Behaviour behaviour in behaviours.Where(b => b.Awoken)) Send(behaviour, "OnDestroy");
          go.transform.parent?.RemoveChild(go.transform);
          MarkDestroyed(go);
          break;
        case Transform _:
          Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
          break;
        case Behaviour behaviour:
          if (behaviour.isActiveAndEnabled) Disable(behaviour);
          if (behaviour.Awoken) Send(behaviour, "OnDestroy");
          behaviour.gameObject.Detach(behaviour);
          behaviour.IsDestroyed = true;
          break;
        case Component component:
          component.gameObject.Detach(component);
          component.IsDestroyed = true;
          break;
        default:
          target.IsDestroyed = true;
          break;
      }
    }

    private static void MarkDestroyed(GameObject go) {
      foreach (Transform child in go.transform.Children.ToList()) MarkDestroyed(child.gameObject);
      foreach (Component component in go.Components) {
        component.IsDestroyed = true;
        if (component is MonoBehaviour mono) Coroutines.StopAll(mono);
      }
      go.IsDestroyed = true;
      Objects.Remove(go);
    }
  }
}
