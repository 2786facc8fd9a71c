/*
 * MonoBehaviour that stores one serialized value of T; the new() constraint lets the field start
 * as a fresh T.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Listing;

namespace PrinoNo.CoreLib.Patterns.DataHolder {
    public class DataHolder<T> : MonoBehaviour where T : new() {
        [SerializeField] private T _holderTarget = new T();

        public T HolderTarget {
            get => _holderTarget;
            set => _holderTarget = value;
        }
    }
}
