/*
 * A picture answer button. Set shows a sprite and colour and stores the index and handler.
 * Clicking reports that index through the handler until TurnOffInteract disables the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.Activities.Modules.Polls.Components.Items.Common
{
	public class PictureAnswerItem : MonoBehaviour
	{
		[SerializeField] private Image _image = default;

		[SerializeField] private Button _button = default;

		/// <summary>
		/// The no-op default makes a click before the first Set do nothing.
		/// </summary>
		private Action<int> _handler = _ => {};

		public int Index
		{
			get;
			private set;
		}

		public void Set(Sprite sprite, Color color, int index, Action<int> handler)
		{
			Index = index;
			_image.sprite = sprite;
			_image.color = color;
			_image.type = Image.Type.Simple;
			_image.preserveAspect = true;
			// Each Set re-enables the button, undoing an earlier TurnOffInteract.
			_button.interactable = true;
			_handler = handler;
		}

		public void TurnOffInteract()
		{
			_button.interactable = false;
		}

		private void Awake()
		{
			// The listener is added once here, so repeated Set calls only swap the handler rather
			// than stacking listeners.
			_button.onClick.AddListener(ButtonClickHandler);
		}

		private void ButtonClickHandler()
		{
			_handler?.Invoke(Index);
		}
	}
}
