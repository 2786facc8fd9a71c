/*
 * Integer Random.Range excludes the max, so every index is reachable; an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class RandomUtil {
    public static T GetRandomFrom<T>(this IList<T> collection) => collection[Random.Range(0, collection.Count)];

    public static float GetRandomPlusMinus(float value) => Random.Range(-value, value);
  }
}
