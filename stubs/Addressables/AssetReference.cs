// Stand-in for UnityEngine.AddressableAssets.AssetReference: a serialized key of an addressable asset.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets {
  [Serializable]
  public class AssetReference {
    [SerializeField] protected string m_AssetGUID = "";

    public AssetReference() { }

    public AssetReference(string guid) => m_AssetGUID = guid;

    public virtual object RuntimeKey => m_AssetGUID;
    public AsyncOperationHandle OperationHandle { get; private set; }
    public bool IsDone => OperationHandle.IsDone;

    public bool IsValid() => OperationHandle.IsValid();

    public AsyncOperationHandle<TObject> LoadAssetAsync<TObject>() {
      AsyncOperationHandle<TObject> handle = Addressables.LoadAssetAsync<TObject>(RuntimeKey);
      OperationHandle = handle;
      return handle;
    }

    public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null) =>
      Addressables.InstantiateAsync(RuntimeKey, parent);

    /// <summary>
    /// Only forgets the handle here; AssetReference.ReleaseAsset in Addressables also releases the
    /// loaded asset.
    /// </summary>
    public void ReleaseAsset() => OperationHandle = default;
  }
}
