/*
 * Holds three text assets whose trimmed, non-empty lines ContentService reads as addressable keys
 * for the character, preparing and game dependency downloads.
 */
using UnityEngine;

namespace CyveVik.Core.Services.Content.Model.Data
{
    [CreateAssetMenu(fileName = "6XxYy_Dependencies.asset", menuName = "telsaRo/Dependencies")]
    public class DependenciesObject : ScriptableObject
    {
        public TextAsset _characters;
        public TextAsset _preparing;
        public TextAsset _game;
    }
}
