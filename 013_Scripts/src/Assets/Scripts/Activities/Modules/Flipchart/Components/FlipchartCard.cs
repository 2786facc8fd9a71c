using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.Flipchart.Components
{
    /// <summary> A card of the flipchart, held in its entity's left or right cards; the editing popup moves it </summary>
    public class FlipchartCard
        : MonoBehaviour, IPointerClickHandler
    {
        /// <summary> The side of the flipchart where a card starts </summary>
        public enum Position
        {
            Left,
            Right
        }

        [SerializeField] private TMP_Text _text;
        [SerializeField] private Image _image;

        public event Action<FlipchartCard> OnClicked = card => { };

        public string Text => _text.text;

        public Color Color => _image.color;

        public void Set(string text, Color color)
        {
            _text.text = text;
            _image.color = color;
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            OnClicked.Invoke(this);
        }
    }
}
