// Stand-in for UnityEngine.Input: the keys and clicks that the host presses, for one frame or held for a while, the
// pointer that it moves and the scroll that it turns (for one frame).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

  public struct Touch {
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public TouchPhase phase { get; set; }
  }

  public static class Input {
    private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
    private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
    private static readonly Dictionary<KeyCode, float> Pressed = new Dictionary<KeyCode, float>();
    // The keys held, with the time when they are let go.
    private static readonly Dictionary<KeyCode, float> Held = new Dictionary<KeyCode, float>();
    private static float _scroll;

    public static Vector3 mousePosition { get; internal set; }
    public static Vector2 mouseScrollDelta { get; private set; }
    public static int touchCount => 0;

    public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

    public static bool GetKey(KeyCode key) => Held.ContainsKey(key);
    public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

    // The rest of this frame reads no key pressed or let go.
    public static void ResetInputAxes() {
      Down.Clear();
      Up.Clear();
    }

    internal static void Press(KeyCode key, float seconds) => Pressed[key] = seconds;

    internal static void Scroll(float delta) => _scroll += delta;

    internal static void BeginFrame() {
      Up.Clear();
      foreach (KeyValuePair<KeyCode, float> held in new List<KeyValuePair<KeyCode, float>>(Held)) {
        if (Time.time >= held.Value) {
          Held.Remove(held.Key);
          Up.Add(held.Key);
        }
      }
      Down.Clear();
      foreach (KeyValuePair<KeyCode, float> press in Pressed) {
        Down.Add(press.Key);
        Held[press.Key] = Time.time + press.Value;
      }
      Pressed.Clear();
      mouseScrollDelta = new Vector2(0f, _scroll);
      _scroll = 0f;
    }
  }
}
