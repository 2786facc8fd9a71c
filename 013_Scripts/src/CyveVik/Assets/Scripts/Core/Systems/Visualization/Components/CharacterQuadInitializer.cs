using UnityEngine;
using CyveVik.App.Modules.Character.Model.Enumerations;

namespace CyveVik.Core.Systems.Visualization.Components
{
    /// <summary>
    /// The flat quad that stands for a character's avatar from afar: its state follows the character's
    /// </summary>
    public class CharacterQuadInitializer : MonoBehaviour
    {
        public void SetState(int state)
        {
            // FILL: show the quad's picture of the state (0 standing, 1 sitting)
        }

        public void SetState(CharacterState state)
        {
            SetState(state == CharacterState.SittingA || state == CharacterState.SittingB ? 1 : 0);
        }
    }
}
