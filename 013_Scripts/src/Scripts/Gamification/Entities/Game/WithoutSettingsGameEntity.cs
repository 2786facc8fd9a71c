/*
 * Game entities that need no settings start running as soon as preparation runs.
 */
namespace CyveVik.Gamification.Entities.Game
{
    public abstract class WithoutSettingsGameEntity : BaseGameEntity
    {
        protected override void PrepareGameRunning()
        {
            base.PrepareGameRunning();
            StartGameRunning();
        }
    }
}
