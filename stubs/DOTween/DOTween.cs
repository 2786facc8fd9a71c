// Stand-in for DOTween (DG.Tweening): a small tween runner driven by the engine's frame loop; the calls made here
// (a float tween from a getter to an end value over a duration, its target, loops, and killing a target's tweens).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening {
  public delegate T DOGetter<out T>();

  public delegate void DOSetter<in T>(T newValue);

  public enum LoopType {
    Restart,
    Yoyo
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
      return Loops < 0 || _loopsDone < Loops;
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
  }

  public static class ShortcutExtensions {
    public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
  }
}
