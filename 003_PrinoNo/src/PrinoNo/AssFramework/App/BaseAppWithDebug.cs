/*
 * Lets an app pass its Inspector-set debug level, Medium by default, to Debugger by calling
 * SetDebugLevel.
 */
using UnityEngine;
using PrinoNo.DebugLib;
using PrinoNo.DebugLib.Model.Enumerations;

namespace PrinoNo.AssFramework.App {
    public abstract class BaseAppWithDebug : BaseApp {
        [SerializeField] private DebugLevel _debugLevel = DebugLevel.Medium;

        protected void SetDebugLevel() => Debugger.SetDebugLevel(_debugLevel);
    }
}
