/*
 * Declares the late-update callback that PlayerLoopModule calls every frame on the objects it
 * holds.
 */
namespace PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces {
    public interface ILateUpdateLooped {
        void ProcessLateUpdate();
    }
}
