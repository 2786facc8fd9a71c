/*
 * Displays one answer choice and, while enabled, reports its list index to the callback given to
 * Set when its button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Activities.Modules.Questions.Model.Data;

namespace CyveVik.Activities.Modules.Questions.Components
{
	public class AnswerContentItem : ContentItem
	{
		[SerializeField] protected Button _button = default;

		private Action<int> _onClick;
		private int _index;

		public void Set(ContentData contentData, int index, Action<int> onClick)
		{
			_onClick = onClick;
			_index = index;

			Set(contentData);
		}
		
		
		private void OnEnable()
		{
			_button.onClick.AddListener(ClickHandler);
		}
		
		private void OnDisable()
		{
			_button.onClick.RemoveListener(ClickHandler);
			
			// Because the callback is dropped here, a re-enabled item reports nothing until Set is
			// called again.
			_onClick = null;
		}

		private void ClickHandler()
		{
			_onClick?.Invoke(_index);
		}
	}
}
