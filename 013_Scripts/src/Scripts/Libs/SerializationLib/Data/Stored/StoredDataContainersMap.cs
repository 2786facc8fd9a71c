using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Libs.SerializationLib.Data.Stored
{
    // идея в том что в этом классе мы можем сохранять данные по ключу (например по идентификатору комнаты)
    // и управлять ими за один раз, не вызывая каждый раз метод инициализации для каждого ключа
    public class StoredDataContainersMap<T> where T : StoredSerializedData
    {
        /// <summary>
        /// Keeps one StoredDataContainer per container id, created on first use.
        /// </summary>
        private readonly Dictionary<int, StoredDataContainer<T>> _containerById =
            new Dictionary<int, StoredDataContainer<T>>();

        public TData GetOrInit<TData>(int containerId, int dataId) where TData : T, new() =>
            GetContainer(containerId).GetOrInit<TData>(dataId);

        public T GetOrNull(int containerId, int dataId) => GetContainer(containerId).GetOrNull(dataId);
        
        public bool HasData(int containerId, int dataId) => GetContainer(containerId).HasData(dataId);

        public bool UpdateIfNewerVersion(int containerId, T data) => GetContainer(containerId).UpdateIfNewerVersion(data);

        public void ResetData() => _containerById.Clear();
        
        /// <summary>
        /// Also drops the version history, so any version is accepted afterwards.
        /// </summary>
        public void ResetDataFor(int containerId) => _containerById.Remove(containerId);

        /// <summary>
        /// Every call, reads included, adds an empty container for an unseen id.
        /// </summary>
        private StoredDataContainer<T> GetContainer(int containerId) =>
            CollectionsUtil.GetOrAddNew(containerId, _containerById);
    }
}
