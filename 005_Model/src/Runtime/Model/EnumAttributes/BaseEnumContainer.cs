/*
 * Scene component holding the serialized name runs for one attribute type. While enabled, it is
 * registered with EnumModel, so count and name lookups for that type use these runs instead of the
 * attribute's fixed names.
 */
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.EnumLib.Model.Data;

namespace PrinoNo.EnumLib.Model.EnumAttributes
{
    [ExecuteInEditMode]
    public abstract class BaseEnumContainer<T> : MonoBehaviour
        where T : BaseEnumAttribute
    {
        [SerializeField]
        private List<EnumItem> _items = new();

        public int GetCount()
        {
            var last = CollectionsUtil.GetLastOrNull(_items);
            // Only the last run is read, so runs must be ordered by start index: a last run
            // starting at 5 with count 3 gives 8.
            return last != null ? last._startIndex + last._count : 0;
        }

        public string GetName(int index)
        {
            foreach (var item in _items)
            {
                if (index >= item._startIndex && index < item._startIndex + item._count)
                {
                    // A run of more than one entry adds a zero-based suffix: name Foo, start 4,
                    // count 3 gives Foo_1 for index 5.
                    return item._count != 1
                        ? $"{item._name}_{index - item._startIndex}"
                        : item._name ?? string.Empty;
                }
            }

            return string.Empty;
        }

        private void OnEnable()
        {
            EnumModel.UpdateContainer(this);
        }

        private void OnDisable()
        {
            // Removes whatever container is registered for T, even if another instance registered
            // after this one.
            EnumModel.ResetContainer<T>();
        }
    }
}
