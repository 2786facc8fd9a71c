/*
 * When _isMine is set, enabling schedules CharacterModule.DeactivateFeature(HolderTarget) to run
 * after _duration seconds, five by default.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Modules.Character.Components.Common.Features
{
    public class BaseAutoDeactivateFeatureHolder : BaseFeatureHolder
    {
        [SerializeField] private float _duration = 5f;

        protected virtual void OnEnable()
        {
            if (_isMine)
            {
                CoroutinesUtil.CallAfter(_duration, this, () => { CharacterModule.DeactivateFeature(HolderTarget); });
            }
        }
    }
}
