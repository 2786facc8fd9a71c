/*
 * Common base for game screens, tying the shared screen base to GameApp.
 */
using CyveVik.App.Apps.Game;
using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game
{
    public abstract class BaseGameScreen : BaseCyveVikScreen<GameApp>
    {
       
    }
}
