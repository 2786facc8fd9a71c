// Stand-in for UnityEngine.MonoBehaviour: scripts whose messages the frame loop sends, and their coroutines.
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine {
  public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

    public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);

    public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

    public void StopAllCoroutines() => Coroutines.StopAll(this);
  }
}
