/*
 * Declares a module base that adds nothing to LatentMonoSingleton of T.
 */
using UnityEngine;
using PrinoNo.CoreLib.Patterns.Singleton;

namespace PrinoNo.AssFramework.Core.Modules {
    public abstract class BaseMonoModule<T> : LatentMonoSingleton<T> where T : MonoBehaviour {
    }
}
