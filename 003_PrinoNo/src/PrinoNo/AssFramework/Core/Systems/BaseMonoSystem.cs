/*
 * Declares a system base that adds nothing to LatentMonoSingleton of T.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Singleton;

namespace PrinoNo.AssFramework.Core.Systems {
    public abstract class BaseMonoSystem<T> : LatentMonoSingleton<T> where T : MonoBehaviour {
    }
}
