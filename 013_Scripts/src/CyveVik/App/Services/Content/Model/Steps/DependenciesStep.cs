/*
 * Downloads the Addressables dependencies of a key list one key at a time, starting each download
 * from the previous one's Completed callback. The keys are fetched anew on each Load, so a retry
 * starts over from the first key.
 */
using System;
using System.Collections.Generic;
using CyveVik.App.Services.Content.Model.Enumerations;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace CyveVik.App.Services.Content.Model.Steps {
	public class DependenciesStep : BaseStep {
		private readonly Action _onSuccess;
		private readonly Func<List<string>> _getKeys;
		private readonly List<string> _keysToLoad = new List<string>();
		private AsyncOperationHandle _currentHandle;
		private int _numKeysToLoad;
		private int _numLoaded;

		public DependenciesStep(StepKind kind, float progressFactor, Func<List<string>> getKeys, Action onSuccess, Action onFail) : base(kind, progressFactor, onFail) {
			_getKeys = getKeys;
			_onSuccess = onSuccess;
		}

		protected override void LoadImpl() {
			_keysToLoad.Clear();
			_keysToLoad.AddRange(_getKeys());
			_numKeysToLoad = _keysToLoad.Count;
			_numLoaded = 0;
			LoadDependenciesFromQueue();
		}

		private void LoadDependenciesFromQueue() {
			// An empty list, including one that was empty from the start, succeeds at once.
			if (_keysToLoad.Count == 0) {
				State = StepState.LoadingSuccess;
				_onSuccess();
			} else {
				var keys = new List<string> {_keysToLoad[0]};
				_keysToLoad.RemoveAt(0);
				// The true argument makes the handle release itself on completion, so ReleaseImpl
				// has nothing to free.
				_currentHandle = Addressables.DownloadDependenciesAsync(keys, Addressables.MergeMode.Union, true);
				_currentHandle.Completed += handle => {
					if (handle.Status != AsyncOperationStatus.Succeeded) {
						HandleFail();
						return;
					}
					_numLoaded += 1;
					LoadDependenciesFromQueue();
				};
			}
		}

		protected override void ReleaseImpl() {}

		protected override float GetProgressImpl() {
			if (_numKeysToLoad > _numLoaded) {
				var currentPercent = _currentHandle.GetDownloadStatus().Percent;
				// Example: with 4 keys, 1 done and the current download at 50%, progress is (1 +
				// 0.5) / 4 = 0.375.
				return (_numLoaded + currentPercent) * 1f/_numKeysToLoad;
			} else {
				return _numLoaded > 0 ? 1 : 0;
			}
		}
	}
}
