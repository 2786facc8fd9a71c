/*
 * Static helpers that merge mouse and single-touch input into one pointer, and test keyboard
 * shortcuts. Mouse buttons 0 and 1 count as a touch, but touches count only while exactly one
 * finger is down. The class derives from MonoBehaviour, yet every member is static.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public class InputUtil : MonoBehaviour {
    /// <summary>
    /// Input methods stored once as delegates and passed to IsKeysShortcut and the Array predicate
    /// helpers.
    /// </summary>
    private static readonly Func<KeyCode, bool> FuncGetKeyDown = Input.GetKeyDown;
    private static readonly Func<KeyCode, bool> FuncGetKeyUp = Input.GetKeyUp;
    private static readonly Predicate<KeyCode> PredicateGetKey = Input.GetKey;

    public static bool IsTouchBegan =>
      Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
      Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began;

    public static bool IsTouchEnded =>
      Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) ||
      Input.touchCount == 1 && (Input.GetTouch(0).phase is TouchPhase.Ended or TouchPhase.Canceled);

    public static bool IsTouch =>
      Input.GetMouseButton(0) || Input.GetMouseButton(1) ||
      Input.touchCount == 1 && (Input.GetTouch(0).phase is TouchPhase.Moved or TouchPhase.Stationary);

    /// <summary>
    /// The parameterless check covers the mouse pointer; touches are checked by finger id in
    /// IsTouchOverGameObject.
    /// </summary>
    public static bool IsPointerOverGameObject =>
      EventSystem.current.IsPointerOverGameObject() || IsTouchOverGameObject();

    /// <summary>
    /// With zero or several touches the mouse position is used.
    /// </summary>
    public static Vector2 TouchPosition => Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2) Input.mousePosition;

    public static Vector2 NormalizedTouchPosition {
      get {
        var touchPosition = TouchPosition;
        // Point x 540 on a 1080-wide screen gives 0.5; on-screen points fall in 0 to 1.
        return new Vector2(touchPosition.x / Screen.width, touchPosition.y / Screen.height);
      }
    }

    public static bool IsKeysShortcutDown(params KeyCode[] keyCodes) {
      return IsKeysShortcut(keyCodes, FuncGetKeyDown);
    }

    public static bool IsKeysShortcutUp(params KeyCode[] keyCodes) {
      return IsKeysShortcut(keyCodes, FuncGetKeyUp);
    }

    public static bool IsAllKeys(params KeyCode[] keyCodes) {
      return Array.TrueForAll(keyCodes, PredicateGetKey);
    }

    public static bool IsAnyKey(params KeyCode[] keyCodes) {
      return Array.Exists(keyCodes, PredicateGetKey);
    }

    public static bool IsTouchOverGameObject() {
      var numTouches = Input.touchCount;
      for (var i = 0; i < numTouches; i++) {
        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Every key must be held or hit pressingFunc, and at least one must hit it this frame: Ctrl
    /// held plus S pressed is true, both merely held is false, an empty array is false.
    /// </summary>
    private static bool IsKeysShortcut(KeyCode[] keyCodes, Func<KeyCode, bool> pressingFunc) {
      var result = false;
      foreach (var keyCode in keyCodes) {
        var isPressing = pressingFunc.Invoke(keyCode);
        if (!Input.GetKey(keyCode) && !isPressing) return false;
        result |= isPressing;
      }

      return result;
    }
  }
}
