/*
 * Holds one stored record per DataId with the last Version accepted for it. GetOrInit creates a
 * record stamped with its id on first request; UpdateIfNewerVersion replaces a record only when it
 * is new or its Version is strictly higher, so with 3 stored an incoming 3 is rejected and 4
 * accepted. Records made by GetOrInit have no version entry, so the next update for that id is
 * always taken.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

// ReSharper disable InconsistentNaming

namespace CyveVik.Libs.SerializationLib.Data.Stored
{
    public class StoredDataContainer<T> where T : StoredSerializedData
    {
        private readonly Dictionary<int, T> _dataById = new Dictionary<int, T>();
        private readonly Dictionary<int, int> _lastHandledVersionById = new Dictionary<int, int>();
        
        public TData GetOrInit<TData>(int dataId) where TData : T, new()
        {
            if (!_dataById.ContainsKey(dataId))
                _dataById[dataId] = new TData {DataId = dataId};

            // Returns null when the stored record is of a different subtype than TData.
            return _dataById[dataId] as TData;
        }

        public T GetOrNull(int dataId) => CollectionsUtil.GetOrNull(dataId, _dataById);

        public bool HasData(int dataId) => _dataById.ContainsKey(dataId);
        
        public bool UpdateIfNewerVersion(T data)
        {
            if (data == null) return false;

            int dataId = data.DataId;
            if (!_dataById.ContainsKey(dataId) || !_lastHandledVersionById.ContainsKey(dataId) ||
                _lastHandledVersionById[dataId] < data.Version)
            {
                _dataById[dataId] = data;
                _lastHandledVersionById[dataId] = data.Version;
                return true;
            }

            return false;
        }

        public void ResetData()
        {
            _dataById.Clear();
            _lastHandledVersionById.Clear();
        }
    }
}
