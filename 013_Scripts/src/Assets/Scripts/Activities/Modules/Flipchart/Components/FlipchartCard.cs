using UnityEngine;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    /// <summary> A card of the flipchart, held in its entity's left or right cards; the editing popup moves it </summary>
    public class FlipchartCard
        : MonoBehaviour
    {
        /// <summary> The side of the flipchart where a card starts </summary>
        public enum Position
        {
            Left,
            Right
        }

        // FILL: what the editing popup needs of a card (its text and colour from the custom view settings, its zone and
        // its place on the board, whether it is being edited) comes with FlipchartEditingPopupSubview's behaviour.
    }
}
