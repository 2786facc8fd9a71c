// Stand-in for UnityEngine.AddressableAssets.Addressables: loads by key through the host (StandIn.Assets), taking
// the time of a download (Assets.LoadTime); a scene key asks the host to build that scene.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine.AddressableAssets {
  public static class Addressables {
    private static readonly HashSet<GameObject> Instances = new HashSet<GameObject>();

    private static AsyncOperationHandle<T> Run<T>(Func<object> work) {
      var op = new Operation();
      Engine.Later(() => op.Finish(work), Assets.LoadTime);
      return new AsyncOperationHandle<T>(op);
    }

    public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) =>
      Run<TObject>(() => Assets.Load(key, typeof(TObject)));

    public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null) =>
      Run<GameObject>(() => {
        GameObject instance = Object.Instantiate((GameObject)Assets.Load(key, typeof(GameObject)), parent);
        Instances.Add(instance);
        return instance;
      });

    public static bool ReleaseInstance(GameObject instance) {
      if (!Instances.Remove(instance)) return false;
      Object.Destroy(instance);
      return true;
    }

    public enum MergeMode { None, UseFirst, Union, Intersection }

    /// <summary>
    /// Does nothing in this stub; Addressables.Release decrements the handle's reference count and
    /// can unload the asset.
    /// </summary>
    public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { }

    // Downloads nothing: the host holds every asset; a key it does not know fails the download.
    public static AsyncOperationHandle DownloadDependenciesAsync(IEnumerable<string> keys, MergeMode mode, bool autoReleaseHandle) =>
      Run<object>(() => {
        foreach (string key in keys) Assets.Load(key, typeof(Object));
        return null;
      });

    public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle) =>
      Run<SceneInstance>(() => {
        foreach (GameObject root in handle.Result.Scene.Roots) Object.Destroy(root);
        return handle.Result;
      });

    /// <summary>
    /// activateOnLoad and priority are ignored here, while Addressables can hold a loaded scene
    /// inactive until it is activated.
    /// </summary>
    public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single,
      bool activateOnLoad = true, int priority = 100) =>
      Run<SceneInstance>(() => Assets.LoadScene(key, loadMode));
  }
}
