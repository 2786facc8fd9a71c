using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Modules.Character.Model.Enumerations;

namespace CyveVik.Core.Systems.Visualization.Components
{
    /// <summary>
    /// The flat quad that stands for a character's avatar from afar: its state follows the character's
    /// </summary>
    public class CharacterQuadInitializer : MonoBehaviour
    {
        // The quad's picture of each state: 0 standing, 1 sitting
        [SerializeField] private List<GameObject> _gameObjectsStates = new List<GameObject>();

        public void SetState(int state)
        {
            for (var i = 0; i < _gameObjectsStates.Count; i++)
            {
                _gameObjectsStates[i].SetActive(i == state);
            }
        }

        public void SetState(CharacterState state)
        {
            SetState(state == CharacterState.SittingA || state == CharacterState.SittingB ? 1 : 0);
        }
    }
}
