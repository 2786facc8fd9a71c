// Stand-in for DOTween (DG.Tweening): a small tween runner driven by the engine's frame loop; the calls made here
// (a float tween from a getter to an end value over a duration, a transform's local move, a text typed in over a
// duration, its target, ease, loops and completion callback, and killing a target's tweens).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace DG.Tweening {
  public delegate T DOGetter<out T>();

  public delegate void DOSetter<in T>(T newValue);

  public delegate void TweenCallback();

  public enum LoopType {
    Restart,
    Yoyo
  }

  public enum Ease {
    Linear
  }

  public enum ScrambleMode {
    None
  }

  public class Tween {
    private readonly DOGetter<float> _getter;
    private readonly DOSetter<float> _setter;
    private readonly float _endValue;
    private readonly float _duration;
    private float _startValue;
    private float _elapsed;
    private int _loopsDone;
    private bool _started;

    internal object Target { get; set; }
    internal int Loops { get; set; } = 1;
    internal LoopType LoopType { get; set; }
    internal TweenCallback OnCompleteCallback { get; set; }
    internal bool IsKilled { get; private set; }

    internal Tween(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
      _getter = getter;
      _setter = setter;
      _endValue = endValue;
      _duration = duration;
    }

    internal void Kill() => IsKilled = true;

    // One frame of the tween; false once it is over.
    internal bool Step(float deltaTime) {
      if (IsKilled || Target is Object unityObject && unityObject == null) return false;
      if (!_started) {
        _started = true;
        _startValue = _getter();
      }
      _elapsed += deltaTime;
      float t = _duration > 0 ? Mathf.Clamp01(_elapsed / _duration) : 1f;
      bool backwards = LoopType == LoopType.Yoyo && _loopsDone % 2 == 1;
      _setter(Mathf.Lerp(_startValue, _endValue, backwards ? 1f - t : t));
      if (t < 1f) return true;
      _loopsDone++;
      _elapsed = 0f;
      if (Loops < 0 || _loopsDone < Loops) return true;
      OnCompleteCallback?.Invoke();
      return false;
    }
  }

  public static class DOTween {
    private static readonly List<Tween> Running = new List<Tween>();

    public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
      var tween = new Tween(getter, setter, endValue, duration);
      Running.Add(tween);
      Engine.Later(() => RunFrame(tween));
      return tween;
    }

    internal static int Kill(object target) {
      List<Tween> killed = Running.FindAll(t => Equals(t.Target, target));
      killed.ForEach(t => t.Kill());
      Running.RemoveAll(killed.Contains);
      return killed.Count;
    }

    private static void RunFrame(Tween tween) {
      if (tween.Step(Time.deltaTime)) Engine.Later(() => RunFrame(tween));
      else Running.Remove(tween);
    }
  }

  public static class TweenSettingsExtensions {
    public static T SetTarget<T>(this T tween, object target) where T : Tween {
      tween.Target = target;
      return tween;
    }

    public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween {
      tween.Loops = loops;
      tween.LoopType = loopType;
      return tween;
    }

    // Every tween here is linear.
    public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

    public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
      tween.OnCompleteCallback = action;
      return tween;
    }
  }

  public static class ShortcutExtensions {
    public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

    // Moves the transform's local position from where it is when the tween starts to the end value.
    public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) {
      Vector3? start = null;
      return DOTween.To(() => 0f, t => {
        start ??= target.localPosition;
        target.localPosition = start.Value + (endValue - start.Value) * t;
      }, 1f, duration).SetTarget(target);
    }

    // Types the end value in over the duration: its first characters, then what is left of the text it started from;
    // it ends on the end value.
    public static Tween DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
      ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
      string start = null;
      return DOTween.To(() => 0f, t => {
        start ??= target.text ?? "";
        int shown = Mathf.RoundToInt(t * endValue.Length);
        target.text = endValue.Substring(0, shown) + (start.Length > shown && t < 1f ? start.Substring(shown) : "");
      }, 1f, duration).SetTarget(target);
    }
  }
}
