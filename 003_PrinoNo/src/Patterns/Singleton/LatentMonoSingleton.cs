/*
 * Resolves the instance lazily: an existing T in the scene, or else a new GameObject with T added.
 * A destroyed cached instance counts as null and is resolved again.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Patterns.Singleton {
    /// <summary>
    /// Singleton with lazy initialization
    /// </summary>
    public abstract class LatentMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;

        protected static T Instance => _instance == null
                ? _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>()
                : _instance;
    }
}
