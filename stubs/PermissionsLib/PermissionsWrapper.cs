// Stand-in for PrinoNo.PermissionsLib's PermissionsWrapper, the device's permissions: the desktop grants the
// microphone at once; its settings page is a place the host has none of.
using System;
using UnityEngine;

namespace PrinoNo.PermissionsLib {
  public static class PermissionsWrapper {
    public static void RequestMicrophone(Action onSuccess, Action onFail) {
      onSuccess?.Invoke();
    }

    public static void OpenMicrophoneSettings() => Debug.Log("Permissions: the microphone settings opened");
  }
}
