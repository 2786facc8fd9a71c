/*
 * Step that loads a scene by Addressables key, additively and activated on load. Release unloads
 * it through the stored handle. ContentService makes the loaded scene active on success.
 */
using System;
using CyveVik.App.Services.Content.Model.Enumerations;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace CyveVik.App.Services.Content.Model.Steps {
	public class SceneStep : BaseGenericStep<SceneInstance> {
		public SceneStep(StepKind kind, float progressFactor, string key, Action<SceneInstance> onSuccess, Action onFail) : base(kind, progressFactor, key, onSuccess, onFail) {}

		protected override void ReleaseImpl() {
			Addressables.UnloadSceneAsync(Handle);
		}

		protected override AsyncOperationHandle<SceneInstance> Load(string key) {
			return Addressables.LoadSceneAsync(key, LoadSceneMode.Additive, true);
		}
	}
}
