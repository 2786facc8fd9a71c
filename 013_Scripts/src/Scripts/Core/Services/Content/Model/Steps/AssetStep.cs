/*
 * Loads one addressable asset of type TObject by key with Addressables.LoadAssetAsync, and on
 * release returns the stored handle through Addressables.Release; completion handling and progress
 * come from BaseGenericStep.
 */
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using CyveVik.Core.Services.Content.Model.Enumerations;

namespace CyveVik.Core.Services.Content.Model.Steps
{
    public class AssetStep<TObject> : BaseGenericStep<TObject>
    {
        public AssetStep(StepKind kind, float progressFactor, string key, Action<TObject> onSuccess, Action onFail)
            : base(kind, progressFactor, key, onSuccess, onFail)
        {
        }

        protected override void ReleaseImpl()
        {
            Addressables.Release(Handle);
        }

        protected override AsyncOperationHandle<TObject> Load(string key)
        {
            return Addressables.LoadAssetAsync<TObject>(key);
        }
    }
}
