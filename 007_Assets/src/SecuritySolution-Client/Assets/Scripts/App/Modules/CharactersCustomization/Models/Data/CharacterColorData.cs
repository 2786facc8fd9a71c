/*
 * Stores a start color and an end color for each haircut color and for the body, and returns a
 * linear blend between them.
 */
using UnityEngine;

namespace CyveVik.App.Modules.CharactersCustomization.Models.Data
{
    public class CharacterColorData : MonoBehaviour
    {
        [SerializeField]
        private CharacterColor[] _haircutColors;

        [SerializeField]
        private CharacterColor _bodyColor;

        [System.Serializable]
        private class CharacterColor
        {
            [SerializeField]
            public Color StartColor;

            [SerializeField]
            public Color EndColor;
        }

        public int GetHaircutsColorsCount()
        {
            return _haircutColors.Length;
        }

        /// <summary>
        /// Color.Lerp clamps value to 0..1, so 0.5 gives the midpoint of the pair; an index outside
        /// the array throws.
        /// </summary>
        public Color GetHaircutsColor(int index, float value)
        {
            CharacterColor colors = _haircutColors[index];
            return Color.Lerp(colors.StartColor, colors.EndColor, value);
        }

        public Color GetBodyColorShade(float shade)
        {
            return Color.Lerp(_bodyColor.StartColor, _bodyColor.EndColor, shade);
        }
    }
}
