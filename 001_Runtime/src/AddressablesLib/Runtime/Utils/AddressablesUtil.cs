/*
 * Wraps Addressables loading, instantiation and release so that a result arriving after its owner
 * GameObject was destroyed or deactivated is released instead of delivered. LoadAssetAsync reuses
 * an AssetReference's existing handle, whether finished or pending, instead of starting a second
 * load.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace PrinoNo.AddressablesLib.Utils
{
    public static class AddressablesUtil
    {
        public static void ReleaseAndDestroy(GameObject gameObject)
        {
            // ReleaseInstance returns false for objects not instantiated through Addressables, and
            // those are destroyed normally.
            if (!Addressables.ReleaseInstance(gameObject))
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        public static void InstantiateAsync(AssetReference reference, GameObject stateGameObject,
            Action<GameObject> onComplete)
        {
            reference.InstantiateAsync().Completed += handle =>
            {
                var gameObject = handle.Result;
                // Unity's null check also catches destroyed objects, and activeInHierarchy is
                // false under an inactive parent.
                if (stateGameObject != null && stateGameObject.activeInHierarchy)
                {
                    onComplete(gameObject);
                    return;
                }

                ReleaseAndDestroy(gameObject);
            };
        }

        public static void LoadAssetAsync<T>(AssetReference reference, GameObject stateGameObject, Action<T> onComplete)
        {
            var isValid = reference.IsValid();
            var handle = reference.OperationHandle;
            // With a finished handle, the callback runs synchronously before this method returns.
            if (isValid && handle.IsDone)
            {
                HandleCompleted(handle, reference, stateGameObject, onComplete);
            }
            else if (isValid)
            {
                handle.Completed += (h) => HandleCompleted<T>(h, reference, stateGameObject, onComplete);
            }
            else
            {
                // First load for this reference; CompletedTypeless supplies the untyped handle
                // that HandleCompleted takes.
                reference.LoadAssetAsync<T>().CompletedTypeless += h =>
                    HandleCompleted<T>(h, reference, stateGameObject, onComplete);
            }
        }

        public static void Release(AssetReference reference)
        {
            // A release on a pending load is deferred until the load completes.
            if (reference.IsValid() && !reference.IsDone)
            {
                reference.OperationHandle.Completed += (_ => reference.ReleaseAsset());
            }
            else
            {
                reference.ReleaseAsset();
            }
        }

        private static void HandleCompleted<T>(AsyncOperationHandle handle, AssetReference reference,
            GameObject stateGameObject, Action<T> onComplete)
        {
            if (stateGameObject != null && stateGameObject.activeInHierarchy)
            {
                // The direct cast throws if the loaded asset is not a T.
                onComplete((T) handle.Result);
            }
            else
            {
                reference.ReleaseAsset();
            }
        }
    }
}
