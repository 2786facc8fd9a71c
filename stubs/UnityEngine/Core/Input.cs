// Stand-in for UnityEngine.Input: the keys and clicks that the host presses, each for one frame.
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
    private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; internal set; }
    public static int touchCount => 0;

    public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

    public static bool GetKey(KeyCode key) => Down.Contains(key);
    public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

    internal static void Press(KeyCode key) => Pressed.Add(key);

    internal static void BeginFrame() {
      Up.Clear();
      Up.UnionWith(Down);
      Down.Clear();
      Down.UnionWith(Pressed);
      Pressed.Clear();
    }
  }
}
