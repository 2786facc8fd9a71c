/*
 * Sets the two object lists once, in Awake, by whether the chosen platform appears in the
 * serialized target list.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Activators
{
    [AddComponentMenu("PrinoNo/" + nameof(ActivatorByPlatforms))]
    public class ActivatorByPlatforms : BaseGameObjectsActivator
    {
        [SerializeField] private bool _useCompilationPlatform = true;
        [SerializeField] private List<RuntimePlatform> _targetPlatforms;

        private void Awake()
        {
            // The compilation platform comes from ApplicationUtil; otherwise the runtime
            // Application.platform is used.
            RuntimePlatform platform = _useCompilationPlatform ? ApplicationUtil.CompilationPlatform : Application.platform;
            // An empty target list never matches, so ActivateDeactivate receives false.
            ActivateDeactivate(_targetPlatforms.Contains(platform));
        }
    }
}
