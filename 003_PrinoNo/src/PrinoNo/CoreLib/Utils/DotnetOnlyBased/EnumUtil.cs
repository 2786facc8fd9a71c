/*
 * Parses strings into enums; ConvertToEnum lacks the Enum constraint, so a wrong T fails only at
 * the cast.
 */
using System;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
  public static class EnumUtil {
    public static T Parse<T>(string value) where T : Enum => (T) Enum.Parse(typeof(T), value);

    public static T ConvertToEnum<T>(string value) => (T) Enum.Parse(typeof(T), value);
  }
}
