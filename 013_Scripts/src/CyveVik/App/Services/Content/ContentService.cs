/*
 * Runs content loading as a static chain of Addressables steps: InitAddressableSteps registers one
 * step per StepKind, and each step's success calls GoNext, which loads the step of the next kind
 * until GameScene. The preparing phase starts at DependenciesObject. The GameScene step waits
 * until StartGameLoading sets _isGameLoadingStarted and frees the preparing-only steps.
 * HandleLoadingFail counts failures to choose between a retry, OnLoadingFail, or a cache clear and
 * restart. UpgradeSteps must run before either start method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.App.Services.Content.Model.Data;
using CyveVik.App.Services.Content.Model.Enumerations;
using CyveVik.App.Services.Content.Model.Steps;
using CyveVik.App.Services.Content.Model.Utils;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Model.Shared.Data;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using PrinoNo.AssFramework.Core.Services;
using StepKind = CyveVik.App.Services.Content.Model.Enumerations.StepKind;
using Object = UnityEngine.Object;
using StepState = CyveVik.App.Services.Content.Model.Enumerations.StepState;

namespace CyveVik.App.Services.Content {
	public class ContentService : BaseMonoService<ContentService> {
		/// <summary>
		/// Both events start with empty handlers, so the Dispatch methods can invoke them with no
		/// subscribers.
		/// </summary>
		public static event Action<TextAsset> OnLocalizationLoaded = localization => {};
		public static event Action OnLoadingFail = () => {};
		public static CharacterAssetsObject CharacterAssetsObject { get; private set; }

		/// <summary>
		/// Seconds over which the time-based half of the progress value climbs from 0 to 1.
		/// </summary>
		private const float ReferenceLoadTime = 600;

		private static readonly List<BaseStep> Steps = new List<BaseStep>();
		private static BaseStep _currentStep;
		private static float _loadingStartTime;
		/// <summary>
		/// While false, StartLoading makes the GameScene step current without loading it, so the
		/// chain pauses there.
		/// </summary>
		private static bool _isGameLoadingStarted;

		private const float FailIncrementMinDelay = 1;
		private const int NumFailsToShowMessage = 3;
		private const int NumFailsToCleanCache = 9;
		private static DependenciesObject _dependenciesObject;
		private static int _numFails;
		private static float _lastFailIncrementTime;

		public static bool IsPreparingLoaded() {
			// Lifted comparison: false before any step starts. True once the chain has moved past
			// PreparingScene, which happens only after that scene loaded.
			return _currentStep?.Kind > StepKind.PreparingScene;
		}

		public static bool IsGameLoaded() {
			return _currentStep?.Kind == StepKind.GameScene && _currentStep?.State == StepState.LoadingSuccess;
		}

		public static void Init() {
			ClearCacheIfNewVersion();
		}

		/// <summary>
		/// Frees unreferenced assets, then rebuilds Steps from the addresses in
		/// SharedModel.StartEventObject. InitAddressableSteps calls ResetSteps first, which
		/// releases the old steps.
		/// </summary>
		public static void UpgradeSteps() {
			Resources.UnloadUnusedAssets();
			InitAddressableSteps();
		}

		public static void ResetSteps() {
			Steps.ForEach(s => s.Release());
			Steps.Clear();
			_isGameLoadingStarted = false;
			_currentStep = null;
		}

		public static void StartPreparingLoading() {
			ResetFails();
			UpdateLoadingStartTime();
			StartLoading(GetStep(StepKind.DependenciesObject));
		}

		public static void StartGameLoading() {
			_isGameLoadingStarted = true;
			ResetFails();
			UpdateLoadingStartTime();
			// Frees the localization asset and the preparing scene. Release ignores steps that
			// never loaded or are already released.
			ReleasePreparingSteps();
			// If the chain already paused at GameScene, it is loaded now. Otherwise GoNext loads
			// it on arrival, because the flag is now set.
			if (_currentStep.Kind == StepKind.GameScene) {
				RestoreLoading();
			}
		}

		public static void RestoreLoading() {
			StartLoading(_currentStep);
		}

		public static float GetPreparingProgress() {
			return CalculateProgress(StepKind.DependenciesObject, StepKind.PreparingScene);
		}

		public static float GetGameProgress() {
			return CalculateProgress(StepKind.GameSceneDependencies, StepKind.GameScene);
		}

		private static void DispatchLocalizationLoaded(TextAsset textAsset) {
			OnLocalizationLoaded(textAsset);
		}

		private static void DispatchLoadingFail() {
			OnLoadingFail();
		}

		private static void AddDependenciesStep(StepKind step, float progressFactor, Func<List<string>> getKeys, Action onFail) {
			Steps.Add(new DependenciesStep(step, progressFactor, getKeys, GoNext, onFail));
		}

		private static void AddSceneStep(StepKind step, float progressFactor, string key, Action onFail) {
			Steps.Add(new SceneStep(step, progressFactor, key, HandleSceneStepSuccess, onFail));
		}

		private static void AddAssetStep<TObject>(StepKind step, float progressFactor, string key, Action<TObject> onSuccess, Action onFail) {
			// The caller's handler runs before GoNext, so _dependenciesObject is set before the
			// dependency steps read their keys.
			Steps.Add(new AssetStep<TObject>(step, progressFactor, key, obj => {
				onSuccess(obj);
				GoNext();
			}, onFail));
		}

		private static void UpdateLoadingStartTime() {
			_loadingStartTime = Time.time;
		}

		private static void StartLoading(BaseStep step) {
			_currentStep = step;
			if (_currentStep.Kind != StepKind.GameScene || _isGameLoadingStarted) {
				_currentStep.Load();
			}
		}

		private static void GoNext() {
			// GameScene is the last step, so reaching it ends the chain. This relies on StepKind
			// values being consecutive in load order.
			if (_currentStep.Kind != StepKind.GameScene) {
				StartLoading(GetStep(_currentStep.Kind + 1));
			}
		}

		private static void HandleSceneStepSuccess(SceneInstance sceneInstance) {
			// Scenes load additively, so the new one is made active before the chain moves on.
			SceneManager.SetActiveScene(sceneInstance.Scene);
			GoNext();
		}

		private static BaseStep GetStep(StepKind stepOrder) {
			return Steps.Find(s => s.Kind == stepOrder);
		}

		private static void ReleasePreparingSteps() {
			foreach (var step in Steps.Where(CanReleasePreparing)) {
				step.Release();
			}
		}

		private static bool CanReleasePreparing(BaseStep step) {
			return step.Kind == StepKind.Localization || step.Kind == StepKind.PreparingScene;
		}

		private static float CalculateProgress(StepKind stepFrom, StepKind stepTo) {
			var realProgress = CalculateRealProgress(stepFrom, stepTo);
			// Example: real progress 0.4 after 60 s gives reference 0.1, so the reported value is
			// (0.4 + 0.1) / 2 = 0.25. The result reaches 1 only after both halves do.
			var referenceProgress = Mathf.Clamp01((Time.time - _loadingStartTime) / ReferenceLoadTime);
			return (realProgress + referenceProgress) * 0.5f;
		}

		/// <summary>
		/// Weighted mean of step progress over the kinds stepFrom..stepTo, inclusive. The preparing
		/// weights sum to 2.1, so finishing only the first two steps gives 0.2 / 2.1 ≈ 0.095. A
		/// range with no steps returns 0.
		/// </summary>
		private static float CalculateRealProgress(StepKind stepFrom, StepKind stepTo) {
			var totalProgress = 0f;
			var totalFactor = 0f;
			foreach (var step in Steps) {
				if (step.Kind >= stepFrom && step.Kind <= stepTo) {
					totalFactor += step.ProgressFactor;
					totalProgress += step.ProgressFactor * step.GetProgress();
				}
			}
			if (totalFactor <= 0) {
				return 0;
			}
			return totalProgress / totalFactor;
		}

		#region Init

		private static StartEventObject StartEventObject => SharedModel.StartEventObject;

		private static void ClearCacheIfNewVersion() {
			var lastContentVersion = PlayerPrefs.GetString("LastContentVersion", string.Empty);
			// When the stored version differs from Values.AppVersion, the download cache is
			// cleared and the new version is saved.
			if (lastContentVersion != Values.AppVersion) {
				Caching.ClearCache();
				PlayerPrefs.SetString("LastContentVersion", Values.AppVersion);
				PlayerPrefs.Save();
			}
		}

		private static void InitAddressableSteps() {
			ResetSteps();
			// Registration order matches StepKind order, and the weights feed
			// CalculateRealProgress. The dependency steps read their keys from the
			// DependenciesObject loaded by the first step.
			AddAssetStep<DependenciesObject>(StepKind.DependenciesObject, 0.1f, StartEventObject._dependenciesObjectAddress, HandleDependenciesObjectLoaded, HandleLoadingFail);
			AddAssetStep<TextAsset>(StepKind.Localization, 0.1f, StartEventObject._localizationAddress, DispatchLocalizationLoaded, HandleLoadingFail);
			AddAssetStep<CharacterAssetsObject>(StepKind.CharacterAssets, 0.2f, StartEventObject._characterAssetsAddress, HandleCharacterAssetsLoaded, HandleLoadingFail);
			AddDependenciesStep(StepKind.CharactersDependencies, 1f, GetCharactersKeys, HandleLoadingFail);
			AddDependenciesStep(StepKind.PreparingSceneDependencies, 0.5f, GetPreparingKeys, HandleLoadingFail);
			AddSceneStep(StepKind.PreparingScene, 0.2f, StartEventObject._preparingSceneAddress, HandleLoadingFail);
			AddDependenciesStep(StepKind.GameSceneDependencies, 1f, GetGameKeys, HandleLoadingFail);
			AddSceneStep(StepKind.GameScene, 0.2f, StartEventObject._gameSceneAddress, HandleLoadingFail);
		}

		private static void ResetFails() {
			_numFails = 0;
			// MinValue makes the first failure after a reset always count.
			_lastFailIncrementTime = Single.MinValue;
		}

		private static void HandleDependenciesObjectLoaded(DependenciesObject dependenciesObject) {
			_dependenciesObject = dependenciesObject;
		}

		private static void HandleCharacterAssetsLoaded(CharacterAssetsObject assetsObject) {
			CharacterAssetsObject = assetsObject;
		}

		private static void HandleLoadingFail() {
			if (IncrementFailsIfNeed()) {
				HandleNumFails();
			}
		}

		private static bool IncrementFailsIfNeed() {
			// A failure within one second of the last counted one is not counted and triggers no
			// retry.
			if (Time.time >= _lastFailIncrementTime + FailIncrementMinDelay) {
				_lastFailIncrementTime = Time.time;
				_numFails += 1;
				return true;
			}
			return false;
		}

		private static void HandleNumFails() {
			// The nine check comes first because every multiple of nine is also a multiple of
			// three. Counts 1 and 2 retry, 3 raises OnLoadingFail without retrying, 4 and 5 retry,
			// 6 raises it again, 7 and 8 retry, and 9 clears the cache and restarts the phase.
			if (_numFails % NumFailsToCleanCache == 0) {
				Caching.ClearCache();
				StartPreparingOrGameLoading();
			} else if (_numFails % NumFailsToShowMessage == 0) {
				DispatchLoadingFail();
			} else {
				RestoreLoading();
			}
		}

		/// <summary>
		/// In the game phase, StartGameLoading resumes only a GameScene step, so any other current
		/// step is reloaded here. Both start methods reset the fail count.
		/// </summary>
		private static void StartPreparingOrGameLoading() {
			if (_isGameLoadingStarted) {
				StartGameLoading();
				if (_currentStep.Kind != StepKind.GameScene) {
					RestoreLoading();
				}
			} else {
				StartPreparingLoading();
			}
		}

		private static List<string> GetCharactersKeys() {
			// These key getters require the DependenciesObject step to have succeeded.
			return _dependenciesObject._characters.GetKeys();
		}

		private static List<string> GetPreparingKeys() {
			return _dependenciesObject._preparing.GetKeys();
		}

		private static List<string> GetGameKeys() {
			return _dependenciesObject._game.GetKeys();
		}

		#endregion
	}
}
