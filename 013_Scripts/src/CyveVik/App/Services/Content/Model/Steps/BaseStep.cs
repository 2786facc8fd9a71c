/*
 * Base of every content step. It holds the kind, the progress weight and the fail callback, and
 * moves State from Waiting to Loading, then to LoadingSuccess or LoadingFail, and finally to
 * Released.
 */
using System;
using CyveVik.App.Services.Content.Model.Enumerations;

namespace CyveVik.App.Services.Content.Model.Steps {
	public abstract class BaseStep {
		public StepKind Kind { get; }
		public float ProgressFactor { get; }
		public StepState State { get; protected set; }
		private readonly Action _onFail;

		protected BaseStep(StepKind kind, float progressFactor, Action onFail) {
			Kind = kind;
			ProgressFactor = progressFactor;
			_onFail = onFail;
			State = StepState.Waiting;
		}

		public void Load() {
			// State is set before LoadImpl because a completion callback can fire synchronously
			// and set LoadingSuccess, which a later assignment would overwrite.
			State = StepState.Loading;
			LoadImpl();
		}

		public void Release() {
			// A Waiting step has loaded nothing, so there is nothing to release.
			if (State != StepState.Released && State != StepState.Waiting) {
				State = StepState.Released;
				ReleaseImpl();
			}
		}

		public float GetProgress() {
			switch (State) {
				case StepState.Loading: return GetProgressImpl();
				case StepState.LoadingSuccess: return 1;
				default: return 0;
			}
		}

		protected void HandleFail() {
			State = StepState.LoadingFail;
			_onFail();
		}

		protected abstract void LoadImpl();
		protected abstract void ReleaseImpl();
		protected abstract float GetProgressImpl();
	}
}
