/*
 * Tracks, across all holders, which AssetReferencesData sets are still loading, and exposes a
 * global IsLoading flag. OnLoadingStateChanged fires only when that flag flips. A set counts as
 * loading from HandleLoadStarted until its loaded count reaches its reference count, or until
 * MaxLoadingDuration seconds of real time have passed. Mesh and material callbacks both just
 * increment the count and re-evaluate the flag. CallWhenNoLoading runs an action from a coroutine
 * once loading has settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrinoNo.AddressablesLib.Model.Data;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using UnityEngine;

namespace PrinoNo.AddressablesLib.Model
{
    public static class AssetReferencesModel
    {
        private static readonly List<AssetReferencesData> DataInLoad = new List<AssetReferencesData>();
        private static readonly Dictionary<AssetReferencesData, float> StartTimeByData = new Dictionary<AssetReferencesData, float>();
        private static readonly Dictionary<AssetReferencesData, int> NeedToLoadByData = new Dictionary<AssetReferencesData, int>();
        private static readonly Dictionary<AssetReferencesData, int> NumLoadedByData = new Dictionary<AssetReferencesData, int>();

        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check.
        /// </summary>
        public static event Action OnLoadingStateChanged = () => { };
        public static bool IsLoading { get; private set; }

        public static float MaxLoadingDuration { get; private set; } = 5f;

        public static void SetMaxLoadingDuration(float duration)
        {
            MaxLoadingDuration = duration;
        }

        public static void HandleLoadStarted(AssetReferencesData data)
        {
            DataInLoad.AddIfNotContains(data);
            // Real time ignores Time.timeScale, so the timeout still expires while the game is
            // paused.
            StartTimeByData[data] = Time.realtimeSinceStartup;
            // Two meshes, one single material and a 3-material list give a target of 6.
            NeedToLoadByData[data] = data.GetNumReferences();
            NumLoadedByData[data] = 0;
            UpdateLoadingState();
        }

        public static void HandleReleased(AssetReferencesData data)
        {
        }

        public static void HandleMeshLoaded(AssetReferencesData data)
        {
            IncrementAndUpdateState(data);
        }

        public static void HandleMaterialLoaded(AssetReferencesData data)
        {
            IncrementAndUpdateState(data);
        }

        public static void CallWhenNoLoading(MonoBehaviour coroutineHolder, Action action)
        {
            coroutineHolder.StartCoroutine(WhenNoLoadingCoroutine(action));
        }

        private static void IncrementAndUpdateState(AssetReferencesData data)
        {
            IncrementLoaded(data);
            UpdateLoadingState();
        }

        private static void UpdateLoadingState()
        {
            // Timed-out sets leave only when this runs. With a start at 10.0 and a maximum of 5, a
            // set is dropped at the first evaluation at or after 15.0, even with loads
            // outstanding.
            DataInLoad.RemoveAll(IsLoadedOrTimeout);
            if (IsLoading != (DataInLoad.Count > 0))
            {
                IsLoading = DataInLoad.Count > 0;
                OnLoadingStateChanged();
            }
        }

        private static void IncrementLoaded(AssetReferencesData data)
        {
            NumLoadedByData[data] = CollectionsUtil.GetOrDefault(data, NumLoadedByData) + 1;
        }

        private static bool IsLoadedOrTimeout(AssetReferencesData data) => IsLoaded(data) || IsTimeout(data);
        /// <summary>
        /// Sets in DataInLoad always have a count, because HandleLoadStarted writes one before
        /// adding them.
        /// </summary>
        private static bool IsLoaded(AssetReferencesData data) => NumLoadedByData[data] >= CollectionsUtil.GetOrDefault(data, NeedToLoadByData);
        private static bool IsTimeout(AssetReferencesData data)
        {
            var startTime = CollectionsUtil.GetOrDefault(data, StartTimeByData);
            return Time.realtimeSinceStartup >= startTime + MaxLoadingDuration;
        }

        private static IEnumerator WhenNoLoadingCoroutine(Action action)
        {
            // Three frame waits on each side mean the action runs several frames after the call,
            // even when nothing is loading.
            yield return null;
            yield return null;
            yield return null;
            // WaitWhile checks its predicate each frame, and re-evaluating here lets timeouts end
            // loading even when no further callback arrives.
            yield return new WaitWhile(() =>
            {
                UpdateLoadingState();
                return IsLoading;
            });
            yield return null;
            yield return null;
            yield return null;
            action?.Invoke();
        }
    }
}
