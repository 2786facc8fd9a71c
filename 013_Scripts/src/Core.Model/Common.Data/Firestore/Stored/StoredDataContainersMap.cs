/*
 * Keeps one StoredDataContainer per container id and forwards each call to it. Versions are
 * therefore tracked per container, so the same DataId in two containers has two independent
 * version histories. Clear discards all containers at once instead of emptying them.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored
{
    public class StoredDataContainersMap<T> where T : StoredFirestoreData
    {
        private readonly Dictionary<int, StoredDataContainer<T>> _containerById = new();

        public TData GetOrInit<TData>(int containerId, int dataId) where TData : T, new()
        {
            return GetContainer(containerId).GetOrInit<TData>(dataId);
        }

        public T GetOrNull(int containerId, int dataId)
        {
            return GetContainer(containerId).GetOrNull(dataId);
        }

        public bool HasData(int containerId, int dataId)
        {
            return GetContainer(containerId).HasData(dataId);
        }

        public bool UpdateIfNewerVersion(int containerId, T data)
        {
            return GetContainer(containerId).UpdateIfNewerVersion(data);
        }

        public void Clear()
        {
            _containerById.Clear();
        }

        private StoredDataContainer<T> GetContainer(int containerId) => containerId.GetOrAddNew(_containerById);
    }
}
