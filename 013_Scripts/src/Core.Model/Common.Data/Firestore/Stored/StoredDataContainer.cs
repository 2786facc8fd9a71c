/*
 * Caches stored data by DataId and accepts a replacement only when its Version is greater than the
 * last one accepted for that id. GetOrInit creates entries without recording a version, so the
 * first update for such an id is always accepted.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Core.Model.Common.Data.Firestore.Stored
{
    public class StoredDataContainer<T> where T : StoredFirestoreData
    {
        private readonly Dictionary<int, T> _dataById = new();
        private readonly Dictionary<int, int> _lastHandledVersionById = new();

        public TData GetOrInit<TData>(int dataId) where TData : T, new()
        {
            if (!_dataById.ContainsKey(dataId))
                _dataById[dataId] = new TData() { DataId = dataId };

            // If the id already holds a different subtype, the as cast yields null.
            return _dataById[dataId] as TData;
        }

        public T GetOrNull(int dataId) => dataId.GetOrNull(_dataById);

        public bool HasData(int dataId) => _dataById.ContainsKey(dataId);

        /// <summary>
        /// Example: with last accepted Version 3, an update with Version 3 is rejected and one with
        /// 4 is stored and returns true. A null argument returns false.
        /// </summary>
        public bool UpdateIfNewerVersion(T data)
        {
            if (data != null)
            {
                int dataId = data.DataId;

                if (!_dataById.ContainsKey(dataId) || !_lastHandledVersionById.ContainsKey(dataId) || _lastHandledVersionById[dataId] < data.Version)
                {
                    _dataById[dataId] = data;
                    _lastHandledVersionById[dataId] = data.Version;

                    return true;
                }
            }

            return false;
        }

        public void Clear()
        {
            _dataById.Clear();
            _lastHandledVersionById.Clear();
        }
    }
}
