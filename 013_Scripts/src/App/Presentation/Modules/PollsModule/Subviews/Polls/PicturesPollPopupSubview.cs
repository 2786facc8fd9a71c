/*
 * Shows one question with picture answers and reveals the result text tied to the chosen picture.
 * Nothing is sent. StartWith hides the OK button, sets the question, clears the result and
 * activates the popup. Activation runs OnEnable, which rebuilds one pooled item per picture
 * answer. Picking a picture makes the other pictures non-interactive, shows that answer's result
 * and reveals OK, which hides the popup.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Common.Enumerations;
using CyveVik.Core.Model.Models.RoomsObjects;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Modules.Loggers.Services;
using CyveVik.Core.Modules.Sounds.Services;
using CyveVik.Core.Services.Api;
using CyveVik.Core.Services.Scenes;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.Polls.Components.Items.Misc;
using CyveVik.Gamification.Modules.Polls.Components.Items.Questions;
using CyveVik.Gamification.Modules.Polls.Model.Data.Misc;
using PrinoNo.CoreLib.Patterns.Pool;
using PrinoNo.CoreLib.Utils.Unity;
using Random = UnityEngine.Random;

namespace CyveVik.Gamification.Modules.Polls.Subviews
{
	public class PicturesPollPopupSubview : BasePopupSubview
	{
		[SerializeField]
		private Transform _transformItemsContainer;
		[SerializeField]
		private TextMeshProLocalizer _textQuestion;
		[SerializeField]
		private TextMeshProLocalizer _textResult;
		[SerializeField]
		private Button _buttonOk;
		[SerializeField]
		private PictureAnswerItem _itemPrefab;
		private PicturesPollData _data;
		private readonly Pool<PictureAnswerItem> _pool = new Pool<PictureAnswerItem>();
		private readonly List<PictureAnswerItem> _items = new List<PictureAnswerItem>();

		public void StartWith(PicturesPollData data)
		{
			_data = data;
			// OK stays hidden until a picture is chosen, so the popup cannot be closed before
			// answering.
			_buttonOk.gameObject.SetActive(false);
			_textQuestion.ChangeId(_data._question);
			_textResult.ResetText();
			// Activation triggers OnEnable and RecreateItems, which read _data, so _data must be
			// assigned first.
			gameObject.SetActive(true);
		}

		protected override void Awake()
		{
			_pool.Init(_itemPrefab, _transformItemsContainer);
			_buttonOk.onClick.AddListener(Hide);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			RecreateItems();
		}

		/// <summary>
		/// The empty override suppresses the base class's per-frame behaviour for this popup.
		/// </summary>
		protected override void Update()
		{
		}

		private void RecreateItems()
		{
			// Returns the previous poll's items to the pool so that the items always match the
			// current _pictureAnswers.
			PoolUtil.DeactivateAndClear(_items, _pool);

			for (int i = 0; i < _data._pictureAnswers.Count; i++)
			{
				AddItem(_data._pictureAnswers[i], i);
			}
		}

		private void AddItem(PicturesPollData.PictureAnswer pictureAnswer, int index)
		{
			PictureAnswerItem item = _pool.CreateOrActivate();
			item.transform.SetAsLastSibling();
			// The index passed here comes back through AnswerSelectedHandler and selects the
			// result entry.
			item.Set(pictureAnswer._sprite, Color.white, index, AnswerSelectedHandler);
			_items.Add(item);
		}

		private void AnswerSelectedHandler(int index)
		{
			// Every item except the chosen one is turned off. Only the chosen item keeps
			// interaction, so the first pick is effectively final.
			_items.FindAll(i => i.Index != index).ForEach(i =>
			{
				i.TurnOffInteract();
			});
			_textResult.ChangeId(_data._pictureAnswers[index]._result);
			_buttonOk.gameObject.SetActive(true);
		}
	}
}
