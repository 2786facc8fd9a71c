/*
 * Treats a long as a set of 1-based indexes, where index n maps to bit n-1.
 */
using System;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
  public static class BitMaskUtil {
    public static bool Contains(long mask, int index) {
      var valueForMask = GetValueForMask(index);
      return (mask & valueForMask) == valueForMask;
    }

    public static long Add(long mask, int index) {
      return mask | GetValueForMask(index);
    }

    public static long Remove(long mask, int index) {
      return mask & (mask ^ GetValueForMask(index));
    }

    public static long GetValueForMask(int index) {
      // Index 3 gives 4 (bit 2); zero or below gives 0, so Contains is then true and Add and
      // Remove leave the mask unchanged.
      return index <= 0 ? 0L : (long) Math.Pow(2, index - 1);
    }
  }
}
