/*
 * Step that loads one asset of type TObject by Addressables key. Release passes the stored handle
 * to Addressables.Release.
 */
using System;
using CyveVik.App.Services.Content.Model.Enumerations;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace CyveVik.App.Services.Content.Model.Steps {
	public class AssetStep<TObject> : BaseGenericStep<TObject> {
		public AssetStep(StepKind kind, float progressFactor, string key, Action<TObject> onSuccess, Action onFail) : base(kind, progressFactor, key, onSuccess, onFail) {}

		protected override void ReleaseImpl() {
			Addressables.Release(Handle);
		}

		protected override AsyncOperationHandle<TObject> Load(string key) {
			return Addressables.LoadAssetAsync<TObject>(key);
		}
	}
}
