/*
 * Serialized value holder that also registers itself in ListedMonoBehaviour's static lists, which
 * all holders of the same T share.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Listing;

namespace PrinoNo.CoreLib.Patterns.DataHolder {
    public class ListedDataHolder<T> : ListedMonoBehaviour<ListedDataHolder<T>> {
        [SerializeField] private T _holderTarget;

        public T HolderTarget {
            get => _holderTarget;
            set => _holderTarget = value;
        }
    }
}
