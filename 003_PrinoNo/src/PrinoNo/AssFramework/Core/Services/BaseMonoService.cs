/*
 * Declares a service base that adds nothing to LatentMonoSingleton of T.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Singleton;

namespace PrinoNo.AssFramework.Core.Services {
    public abstract class BaseMonoService<T> : LatentMonoSingleton<T> where T : MonoBehaviour {
    }
}
