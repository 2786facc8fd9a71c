/*
 * Asks for microphone permission. If it is denied, the optional fail callback runs, and then a
 * confirm popup offers to open the microphone settings.
 */
using System;
using PrinoNo.PermissionsLib;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;

namespace CyveVik.App.Screens.Common.Utils
{
    public static class MicrophoneUtil
    {
        public static void TryRequest(Action onSuccess = null, Action onFail = null)
        {
            PermissionsWrapper.RequestMicrophone(onSuccess, () =>
            {
                onFail?.Invoke();
                Confirm.Show("MicrophonePermission", PermissionsWrapper.OpenMicrophoneSettings);
            });
        }
    }
}
