/*
 * Keeps static lists of every live instance of T and of those currently enabled, updated from
 * Unity's Awake, OnEnable, OnDisable and OnDestroy, and raises a static event after each change.
 * Static fields are separate for each closed T, so every deriving class that passes itself as T
 * gets its own lists. GetAll and GetAllEnabled return live read-only views. The Where and Convert
 * methods return filtered or converted copies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace PrinoNo.CoreLib.Patterns.Listing {
    public abstract class ListedMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
        /// <summary>
        /// The events start with empty handlers, so raising them needs no null check.
        /// </summary>
        public static event Action<T> OnAwake = t => { };
        public static event Action<T> OnEnabled = t => { };
        public static event Action<T> OnDisabled = t => { };
        public static event Action<T> OnDestroyed = t => { };

        private static readonly List<T> InternalAllEnabled = new List<T>();
        private static readonly List<T> InternalAll = new List<T>();

        public static int NumAll => InternalAll.Count;
        public static int NumAllEnabled => InternalAllEnabled.Count;
        /// <summary>
        /// This is null when the instance is not a T, and the lists would then gain null entries.
        /// </summary>
        private T ThisAsT => this as T;

        public static ReadOnlyCollection<T> GetAllEnabled() => InternalAllEnabled.AsReadOnly();
        public static ReadOnlyCollection<T> GetAllEnabledWhere(Predicate<T> match) =>
                InternalAllEnabled.FindAll(match).AsReadOnly();

        public static ReadOnlyCollection<T> GetAll() => InternalAll.AsReadOnly();
        public static ReadOnlyCollection<T> GetAllWhere(Predicate<T> match) =>
                InternalAll.FindAll(match).AsReadOnly();

        public static T Find(Predicate<T> match) => InternalAll.Find(match);
        public static T FindEnabled(Predicate<T> match) => InternalAllEnabled.Find(match);

        public static T GetFirstOrNull() => InternalAll.Count > 0
                ? InternalAll[0]
                : null;

        public static T GetFirstEnabledOrNull() => InternalAllEnabled.Count > 0
                ? InternalAllEnabled[0]
                : null;

        /// <summary>
        /// Returns null past the end; a negative index passes the check, and the indexer then
        /// throws.
        /// </summary>
        public static T Get(int index) => InternalAll.Count > index
                ? InternalAll[index]
                : null;

        public static T GetEnabled(int index) => InternalAllEnabled.Count > index
                ? InternalAllEnabled[index]
                : null;

        public static void ForEach(Action<T> action) => InternalAll.ForEach(action);
        public static void ForEachEnabled(Action<T> action) => InternalAllEnabled.ForEach(action);

        public static void ForEachWhere(Predicate<T> match, Action<T> action) =>
                InternalAll.FindAll(match).ForEach(action);

        public static void ForEachEnabledWhere(Predicate<T> match, Action<T> action) =>
                InternalAllEnabled.FindAll(match).ForEach(action);

        public static ReadOnlyCollection<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter) =>
                InternalAll.ConvertAll(converter).AsReadOnly();

        public static ReadOnlyCollection<TOutput> ConvertAllEnabled<TOutput>(Converter<T, TOutput> converter) =>
                InternalAllEnabled.ConvertAll(converter).AsReadOnly();

        /// <summary>
        /// Overrides must call the base method or the instance drops out of the lists. Unity runs
        /// Awake only once the GameObject is active, so objects that were never activated are not
        /// listed.
        /// </summary>
        protected virtual void Awake() {
            InternalAll.Add(ThisAsT);
            OnAwake(ThisAsT);
        }

        protected virtual void OnEnable() {
            InternalAllEnabled.Add(ThisAsT);
            OnEnabled(ThisAsT);
        }

        protected virtual void OnDisable() {
            InternalAllEnabled.Remove(ThisAsT);
            OnDisabled(ThisAsT);
        }

        protected virtual void OnDestroy() {
            InternalAll.Remove(ThisAsT);
            OnDestroyed(ThisAsT);
        }
    }
}
