/*
 * Displays one picture answer as a tinted sprite with a button that reports its index to a handler
 * supplied by Set. Set can be called again on a reused item and re-enables the button, while
 * TurnOffInteract disables it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Gamification.Modules.Polls.Components.Items.Misc
{
    /// <summary>
    /// Picture answer item
    /// </summary>
    public class PictureAnswerItem : MonoBehaviour
    {
        [SerializeField] Image _image;
        [SerializeField] Button _button;

        public int Index { get; private set; }

        public void Set(Sprite sprite, Color color, int index, Action<int> handler)
        {
            Index = index;

            _image.sprite = sprite;
            _image.color = color;
            // Simple type with preserved aspect keeps differently shaped sprites undistorted
            // inside the image rect.
            _image.type = Image.Type.Simple;
            _image.preserveAspect = true;
            _button.interactable = true;

            _handler = handler;
        }

        public void TurnOffInteract()
        {
            _button.interactable = false;
        }

        void Awake()
        {
            // The listener is added once in Awake; later Set calls only swap _handler, so
            // listeners do not pile up.
            _button.onClick.AddListener(ButtonClickHandler);
        }

        void ButtonClickHandler()
        {
            _handler?.Invoke(Index);
        }

        /// <summary>
        /// Defaults to a no-op, so a click before Set does nothing.
        /// </summary>
        Action<int> _handler = _ => { };
    }
}
