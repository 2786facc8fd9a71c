/*
 * Shared logic for steps backed by one typed Addressables operation. A subclass supplies
 * Load(key), and the Completed callback turns the operation's status into LoadingSuccess plus the
 * success handler, or into HandleFail.
 */
using System;
using CyveVik.App.Services.Content.Model.Enumerations;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace CyveVik.App.Services.Content.Model.Steps {
	public abstract class BaseGenericStep<TObject> : BaseStep {
		protected AsyncOperationHandle<TObject> Handle { get; private set; }

		private readonly string _key;
		private readonly Action<TObject> _onSuccess;

		protected BaseGenericStep(StepKind kind, float progressFactor, string key, Action<TObject> onSuccess, Action onFail) : base(kind, progressFactor, onFail) {
			_key = key;
			_onSuccess = onSuccess;
		}

		protected override void LoadImpl() {
			// Each Load call replaces Handle, so progress and release always refer to the newest
			// attempt.
			Handle = Load(_key);
			Handle.Completed += handle => {
				if (Handle.Status == AsyncOperationStatus.Succeeded) {
					State = StepState.LoadingSuccess;
					_onSuccess(Handle.Result);
				} else {
					HandleFail();
				}
			};
		}

		protected abstract AsyncOperationHandle<TObject> Load(string key);

		protected override float GetProgressImpl() {
			return Handle.PercentComplete;
		}
	}
}
