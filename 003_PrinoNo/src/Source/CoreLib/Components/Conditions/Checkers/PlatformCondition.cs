/*
 * A condition checker respected when the compilation platform, or Application.platform if
 * _useCompilationPlatform is off, is in the target list. It registers no handlers, so its state
 * changes only through UpdateState calls from the container.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Components.Conditions
{
    public class PlatformsCondition : BaseConditionChecker
    {
        [SerializeField] private bool _useCompilationPlatform = true;
        [SerializeField] private List<RuntimePlatform> _targetPlatforms;

        protected override void AddHandlersImpl()
        {
        }

        protected override void RemoveHandlersImpl()
        {
        }

        protected override bool IsConditionRespected()
        {
            RuntimePlatform platform = _useCompilationPlatform ? ApplicationUtil.CompilationPlatform : Application.platform;
            return _targetPlatforms.Contains(platform);
        }
    }
}
