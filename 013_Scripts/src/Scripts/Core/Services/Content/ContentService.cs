/*
 * Drives a chain of addressable loading steps: a dependencies asset, localization, character
 * assets, three dependency downloads and two additive scenes. UpgradeSteps builds the list from
 * addresses in the shared start event object. StartPreparingLoading then runs the steps one after
 * another, with each success calling GoNext to load the step whose Kind is one higher. The chain
 * parks at GameScene until StartGameLoading sets the game flag. Failures are counted at most once
 * per second and, by count, lead to a retry, a fail event, or a cache clear and restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyveVik.Core.Constants;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Model.Models.EventShared.Data;
using CyveVik.Core.Services.Content.Model.Data;
using CyveVik.Core.Services.Content.Model.Enumerations;
using CyveVik.Core.Services.Content.Model.Steps;
using PrinoNo.AssFramework.Core.Services;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
namespace CyveVik.Core.Services.Content
{
    public class ContentService : BaseMonoService<ContentService>
    {
        public static event Action<TextAsset> OnLocalizationLoaded = _ => { };
        public static event Action OnLoadingFail = () => { };

        /// <summary>
        /// Shared by every static method, rebuilt by InitAddressableSteps and searched by Kind, so
        /// each Kind should appear once.
        /// </summary>
        private static readonly List<BaseStep> Steps = new List<BaseStep>();

        /// <summary>
        /// Seconds of elapsed time after which the time part of the reported progress reaches 1.
        /// </summary>
        private const float ReferenceLoadTime = 600f;
        private static BaseStep _currentStep;
        private static float _loadingStartTime;
        /// <summary>
        /// While false, StartLoading records GameScene as current but does not load it.
        /// </summary>
        private static bool _isGameLoadingStarted;

        /// <summary>
        /// A failure within one second of the last counted one is neither counted nor retried.
        /// </summary>
        private const float FailIncrementMinDelay = 1f;

        /// <summary>
        /// With 3 and 9, the 3rd and 6th counted failures raise OnLoadingFail, and the 9th clears
        /// the cache instead.
        /// </summary>
        private const int NumFailsToShowMessage = 3;

        private const int NumFailsToCleanCache = 9;

        private const string LastContentVersionKey = "LastContentVersion";

        public static CharacterAssetsObject CharacterAssetsObject { get; private set; }

        private static DependenciesObject _dependenciesObject;
        private static int _numFails;
        private static float _lastFailIncrementTime;

        /// <summary>
        /// True once the current step is past PreparingScene, which GoNext only reaches after the
        /// preparing scene succeeded.
        /// </summary>
        public static bool IsPreparingLoaded() => _currentStep != null && _currentStep.Kind > StepKind.PreparingScene;
        
        public static bool IsGameLoaded() => _currentStep?.Kind == StepKind.GameScene && _currentStep?.State == StepState.LoadingSuccess;

        /// <summary>
        /// Must run before any loading so that cached bundles from an earlier app version are
        /// dropped first.
        /// </summary>
        public static void Init()
        {
            ClearCacheIfNewVersion();
        }

        /// <summary>
        /// Must run after the start event object is set and before StartPreparingLoading, which
        /// looks up the first step in the list built here.
        /// </summary>
        public static void UpgradeSteps()
        {
            Resources.UnloadUnusedAssets();
            InitAddressableSteps();
        }

        public static void ResetSteps()
        {
            // Release only acts on steps that were loaded and not already released.
            Steps.ForEach(s => s.Release());
            Steps.Clear();
            _isGameLoadingStarted = false;
            _currentStep = null;
        }

        public static void StartPreparingLoading()
        {
            ResetFails();
            UpdateLoadingStartTime();
            // Restarts from the first step even if earlier steps had loaded; each one runs its
            // Load again.
            StartLoading(GetStep(StepKind.DependenciesObject));
        }

        /// <summary>
        /// Requires a current step, so preparing loading must have started. If the chain is still
        /// in GameSceneDependencies, the flag set here lets GoNext load GameScene later; if it is
        /// parked on GameScene, the load starts now.
        /// </summary>
        public static void StartGameLoading()
        {
            _isGameLoadingStarted = true;
            ResetFails();
            UpdateLoadingStartTime();
            // Unloads the preparing scene and releases the localization asset, but keeps the other
            // preparing steps.
            ReleasePreparingSteps();
            if (_currentStep.Kind == StepKind.GameScene)
            {
                RestoreLoading();
            }
        }

        /// <summary>
        /// Also used as the retry: it calls Load again on the step that failed.
        /// </summary>
        public static void RestoreLoading()
        {
            StartLoading(_currentStep);
        }

        public static float GetPreparingProgress()
        {
            return CalculateProgress(StepKind.DependenciesObject, StepKind.PreparingScene);
        }

        public static float GetGameProgress()
        {
            return CalculateProgress(StepKind.GameSceneDependencies, StepKind.GameScene);
        }

        private static void DispatchLocalizationLoaded(TextAsset textAsset)
        {
            OnLocalizationLoaded.Invoke(textAsset);
        }

        private static void DispatchLoadingFail()
        {
            OnLoadingFail.Invoke();
        }

        private static void AddDependenciesStep(StepKind step, float progressFactor, Func<List<string>> getKeys, Action onFail)
        {
            Steps.Add(new DependenciesStep(step, progressFactor, getKeys, GoNext, onFail));
        }

        private static void AddSceneStep(StepKind step, float progressFactor, string key, Action onFail)
        {
            Steps.Add(new SceneStep(step, progressFactor, key, HandleSceneStepSuccess, onFail));
        }

        /// <summary>
        /// Stores the result before GoNext, because later steps read it; for example, the
        /// dependency steps call GetCharactersKeys, which reads _dependenciesObject.
        /// </summary>
        private static void AddAssetStep<TObject>(StepKind step, float progressFactor, string key, Action<TObject> onSuccess, Action onFail)
        {
            Steps.Add(new AssetStep<TObject>(step, progressFactor, key, obj =>
            {
                onSuccess(obj);
                GoNext();
            }, onFail));
        }

        private static void UpdateLoadingStartTime()
        {
            _loadingStartTime = Time.time;
        }

        private static void StartLoading(BaseStep step)
        {
            // Set even when the load is held back, so IsGameLoaded and StartGameLoading see the
            // parked GameScene step.
            _currentStep = step;
            if (_currentStep.Kind != StepKind.GameScene || _isGameLoadingStarted)
            {
                _currentStep.Load();
            }
        }

        private static void GoNext()
        {
            if (_currentStep.Kind != StepKind.GameScene)
            {
                // Relies on every Kind up to GameScene having a step whose Kind is the previous
                // one plus one; GetStep returns null for a Kind with no step.
                StartLoading(GetStep(_currentStep.Kind + 1));
            }
        }

        private static void HandleSceneStepSuccess(SceneInstance sceneInstance)
        {
            // Makes the additive scene that was just loaded the active scene before the chain
            // moves on.
            SceneManager.SetActiveScene(sceneInstance.Scene);
            GoNext();
        }

        private static BaseStep GetStep(StepKind stepOrder)
        {
            return Steps.Find(s => s.Kind == stepOrder);
        }

        private static void ReleasePreparingSteps()
        {
            foreach (var step in Steps.Where(CanReleasePreparing))
            {
                step.Release();
            }
        }

        private static bool CanReleasePreparing(BaseStep step)
        {
            return step.Kind == StepKind.Localization || step.Kind == StepKind.PreparingScene;
        }

        /// <summary>
        /// Averages weighted step progress with elapsed time over ReferenceLoadTime. For example,
        /// real progress 0.4 after 120 s gives (0.4 + 0.2) * 0.5 = 0.3. If all steps finish in 60
        /// s, the value is still only 0.55.
        /// </summary>
        private static float CalculateProgress(StepKind stepFrom, StepKind stepTo)
        {
            var realProgress = CalculateRealProgress(stepFrom, stepTo);
            var progressAddition = Mathf.Clamp01((Time.time - _loadingStartTime) / ReferenceLoadTime);
            return (realProgress + progressAddition) * 0.5f;
        }
        
        /// <summary>
        /// Weighted average over the steps whose Kind lies within the inclusive range. For example,
        /// game dependencies at 0.5 (weight 1) and the scene waiting (weight 0.2) give 0.5 / 1.2 ≈
        /// 0.42. It returns 0 when no step matches.
        /// </summary>
        private static float CalculateRealProgress(StepKind stepFrom, StepKind stepTo)
        {
            var sumProgress = 0f;
            var sumFactors = 0f;
            foreach (var step in Steps)
            {
                if (step.Kind >= stepFrom && step.Kind <= stepTo)
                {
                    sumFactors += step.ProgressFactor;
                    sumProgress += step.ProgressFactor * step.GetProgress();
                }
            }
            return sumFactors > 0 ? sumProgress / sumFactors : 0f;
        }
        
        private static StartEventObject StartEventObject => EventSharedModel.StartEventObject;

        private static void ClearCacheIfNewVersion()
        {
            // An empty default means the first launch always counts as a new version and clears
            // the cache.
            var lastContentVersion = PlayerPrefs.GetString(LastContentVersionKey, string.Empty);
            if (lastContentVersion != Values.AppVersion)
            {
                Caching.ClearCache();
                PlayerPrefs.SetString(LastContentVersionKey, Values.AppVersion);
                // Written to disk right away so the version survives a crash before the next
                // automatic save.
                PlayerPrefs.Save();
            }
        }

        private static void InitAddressableSteps()
        {
            ResetSteps();
            // Progress factors are relative weights within each progress range, not fractions that
            // must add up to 1.
            AddAssetStep<DependenciesObject>(StepKind.DependenciesObject, 0.1f, StartEventObject._dependenciesObjectAddress, HandleDependenciesObjectLoaded, HandleLoadingFail);
            AddAssetStep<TextAsset>(StepKind.Localization, 0.1f, StartEventObject._localizationAddress, DispatchLocalizationLoaded, HandleLoadingFail);
            AddAssetStep<CharacterAssetsObject>(StepKind.CharacterAssets, 0.2f, StartEventObject._characterAssetsAddress, HandleCharacterAssetsLoaded, HandleLoadingFail);
            AddDependenciesStep(StepKind.CharactersDependencies, 1f, GetCharactersKeys, HandleLoadingFail);
            AddDependenciesStep(StepKind.PreparingSceneDependencies, 0.5f, GetPreparingKeys, HandleLoadingFail);
            AddSceneStep(StepKind.PreparingScene, 0.2f, StartEventObject._preparingSceneAddress, HandleLoadingFail);
            AddDependenciesStep(StepKind.GameSceneDependencies, 1f, GetGameKeys, HandleLoadingFail);
            AddSceneStep(StepKind.GameScene, 0.2f, StartEventObject._gameSceneAddress, HandleLoadingFail);
        }
        
        private static void ResetFails()
        {
            _numFails = 0;
            // MinValue makes the first failure after a reset always count.
            _lastFailIncrementTime = float.MinValue;
        }

        private static void HandleDependenciesObjectLoaded(DependenciesObject dependenciesObject)
        {
            _dependenciesObject = dependenciesObject;
        }

        private static void HandleCharacterAssetsLoaded(CharacterAssetsObject assetsObject)
        {
            CharacterAssetsObject = assetsObject;
        }

        /// <summary>
        /// Every step shares this handler, so the counter covers failures from all steps.
        /// </summary>
        private static void HandleLoadingFail()
        {
            if (IncrementFailsIfNeed())
            {
                HandleNumFails();
            }
        }

        private static bool IncrementFailsIfNeed()
        {
            if (Time.time >= _lastFailIncrementTime + FailIncrementMinDelay)
            {
                _lastFailIncrementTime = Time.time;
                _numFails++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The 9 check must come first, because 9 is also a multiple of 3. Counts 1, 2, 4 and 5
        /// retry at once; 3 and 6 only raise OnLoadingFail and do not retry here.
        /// </summary>
        private static void HandleNumFails()
        {
            if (_numFails % NumFailsToCleanCache == 0)
            {
                Caching.ClearCache();
                // The restart calls ResetFails, so counting begins again from zero.
                StartPreparingOrGameLoading();
            }
            else if (_numFails % NumFailsToShowMessage == 0)
            {
                DispatchLoadingFail();
            }
            else
            {
                RestoreLoading();
            }
        }

        private static void StartPreparingOrGameLoading()
        {
            // During game loading, StartGameLoading reloads only a parked GameScene, so any other
            // failed step is retried through RestoreLoading.
            if (_isGameLoadingStarted)
            {
                StartGameLoading();
                if (_currentStep.Kind != StepKind.GameScene)
                {
                    RestoreLoading();
                }
            }
            else
            {
                StartPreparingLoading();
            }
        }
        
        /// <summary>
        /// Only valid after the DependenciesObject step has succeeded and stored
        /// _dependenciesObject.
        /// </summary>
        private static List<string> GetCharactersKeys()
        {
            return GetKeys(_dependenciesObject._characters);
        }

        private static List<string> GetPreparingKeys()
        {
            return GetKeys(_dependenciesObject._preparing);
        }

        private static List<string> GetGameKeys()
        {
            return GetKeys(_dependenciesObject._game);
        }

        private static List<string> GetKeys(TextAsset textAsset)
        {
            // Trimming also removes a trailing carriage return, so "a\r\n\nb" yields the two keys
            // a and b.
            return textAsset.text.Split('\n').Select(l => l.Trim()).Where(l => !string.IsNullOrEmpty(l)).ToList();
        }
    }
}
