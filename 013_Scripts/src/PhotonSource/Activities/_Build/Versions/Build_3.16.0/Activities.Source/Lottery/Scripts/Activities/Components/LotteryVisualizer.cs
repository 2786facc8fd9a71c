/*
 * Animates a lottery name on a UI Text with DOTween. Starting loops short random strings without
 * end. Finishing kills that loop, scrambles to the winner's name over the given duration, then
 * shows the finish objects. Hiding kills any tween and hides both this object and the finish
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Lottery.Components
{
	public class LotteryVisualizer : MonoBehaviour
	{
		[SerializeField] private Text _text = default;

		[SerializeField] private List<GameObject> _gameObjectsToShowWhenFinish = default;

		[SerializeField] private float _tweenFakeDuration = 0.25f;

		[SerializeField] private int _fakeLength = 3;

		[SerializeField] private int _stringBuilderCapacity = 50;

		[SerializeField] private string _randomLetters = "qwertyuiopasdfghjklzxcvbnm" +
															"QWERTYUIOPASDFGHJKLZXCVBNM" +
															"йцукенгшщзхїфивапролджєґячсмітьбю" +
															"ЙЦУКЕНГШЩЗХЇФИВАПРОЛДЖЄЯЧСМІТЬБЮ";

		private char[] _randomChars;

		private StringBuilder _stringBuilder;

		/// <summary>
		/// Created on first use with the serialized capacity, then reused by every GetFakeText
		/// call.
		/// </summary>
		private StringBuilder StringBuilder => _stringBuilder = _stringBuilder ?? new StringBuilder(_stringBuilderCapacity);
		/// <summary>
		/// Converted once on first use, so changing _randomLetters afterwards does not change the
		/// characters GetFakeText picks from.
		/// </summary>
		private char[] RandomChars => _randomChars = _randomChars ?? _randomLetters.ToCharArray();

		public void VisualizeStartLottery()
		{
			gameObject.SetActive(true);
			PlayFakeText();
		}

		public void VisualizeFinishLottery(string playerName, float finishDuration)
		{
			// Killing the tween first is what stops the PlayFakeText chain; without it that
			// chain's OnComplete would queue another fake string over the name.
			_text.DOKill();
			// The tween starts from random characters of the same length as the name, e.g. "Anna"
			// begins as four random letters.
			_text.text = GetFakeText(playerName.Length);
			PlayText(playerName, finishDuration,
				onComplete: () => ShowHideFinish(true));
		}

		public void HideVisualization()
		{
			_text.DOKill();
			gameObject.SetActive(false);
			ShowHideFinish(false);
		}

		private void PlayFakeText()
		{
			string fakeText = GetFakeText(_fakeLength);
			// Each completion calls PlayFakeText again, so with the defaults a new 3-character
			// string appears every 0.25 s until DOKill.
			PlayText(fakeText, _tweenFakeDuration, onComplete: PlayFakeText);
		}

		private void PlayText(string text, float duration, Action onComplete)
		{
			_text.DOText(text, duration, richTextEnabled: false, scrambleMode: ScrambleMode.None, _randomLetters)
				.SetEase(Ease.Linear)
				.OnComplete(onComplete.Invoke);
		}

		private string GetFakeText(int fakeLength)
		{
			// The builder is shared across calls, so it must be cleared before each new string.
			StringBuilder.Clear();

			for (int i = 0; i < fakeLength; i++)
				StringBuilder.Append(RandomChars.GetRandomFrom());

			return StringBuilder.ToString();
		}

		private void ShowHideFinish(bool toShow)
		{
			_gameObjectsToShowWhenFinish.SetState(toShow);
		}
	}
}
