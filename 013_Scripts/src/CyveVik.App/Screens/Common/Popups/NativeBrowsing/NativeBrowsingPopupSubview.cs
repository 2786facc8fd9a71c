/*
 * Shows a web page inside the popup, with or without a bottom bar of Go and Hide buttons. Each
 * Show destroys any earlier web view, then on the next frame builds a fresh ZetWebView object
 * under this transform and fits it to the chosen container. Disabling the popup destroys the view
 * and runs the hide callback. Go runs its callback first and then hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.WebViewWrapper.Components;
using CyveVik.Core.Modules.Localization.Components.Localizers;

namespace CyveVik.App.Screens.Common.Popups.NativeBrowsing
{
	public class NativeBrowsingPopupSubview : BasePopupSubview
	{
		[SerializeField]
		private RectTransform _transformsContainerFull = null;

		[SerializeField]
		private RectTransform _transformsContainerWithoutBottom = null;

		[SerializeField]
		private GameObject _gameObjectBottom = null;

		[SerializeField]
		private Button _buttonGo = null;

		[SerializeField]
		private Button _buttonHide = null;

		[SerializeField]
		private BaseTextLocalizer _textButtonGo = null;

		[SerializeField]
		private BaseTextLocalizer _textButtonHide = null;

		private Action _onHide;
		private Action _onGo;

		private GameObject _gameObjectZetWebView;
		private ZetWebView _zetWebView;

		public void Show(string url, string buttonGoId, string buttonHideId, Action onGo, Action onHide = null)
		{
			_textButtonGo.ChangeId(buttonGoId);
			_textButtonHide.ChangeId(buttonHideId);

			// With the bottom bar on, the view goes into the second container instead of the full
			// one.
			Show(true, _transformsContainerWithoutBottom, url, onGo, onHide);
		}

		public void Show(string url)
		{
			Show(false, _transformsContainerFull, url, null, null);
		}

		protected override void Awake()
		{
			base.Awake();

			_buttonGo.onClick.AddListener(DispatchGoAndHide);
			_buttonHide.onClick.AddListener(Hide);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			RemoveWebViewIfExist();
			_onHide?.Invoke();
		}

		private void Show(bool useBottom, RectTransform container, string url, Action onGo, Action onHide)
		{
			RemoveWebViewIfExist();
			_onHide = onHide;
			_onGo = onGo;

			_gameObjectBottom.SetActive(useBottom);
			gameObject.SetActive(true);

			this.CallNextFrame(() =>
			{
				_gameObjectZetWebView = new GameObject();
				_gameObjectZetWebView.transform.SetParent(transform);
				// The object stays inactive while the URL and container are set, so the component
				// starts up with both already assigned.
				_gameObjectZetWebView.SetActive(false);

				_zetWebView = _gameObjectZetWebView.AddComponent<ZetWebView>();
				_zetWebView.OnPageStarted += ZetWebViewPageStartedHandler;

				_zetWebView.Set(url);
				_zetWebView.Set(container);
				
				_gameObjectZetWebView.SetActive(true);
			});
		}

		private void RemoveWebViewIfExist()
		{
			if (_gameObjectZetWebView != null)
			{
				// Unsubscribing before the destroy keeps page events from the old view out of this
				// popup.
				_zetWebView.OnPageStarted -= ZetWebViewPageStartedHandler;

				Destroy(_gameObjectZetWebView);
				_gameObjectZetWebView = null;
				_zetWebView = null;
			}
		}

		private void ZetWebViewPageStartedHandler(string url)
		{
			Debug.Log("!!!!!! ZetWebViewPageStartedHandler " + url);
			
			// Loading a page whose URL contains this scheme string closes the popup.
			if (url.Contains("zmeetlauncher://"))
			{
				Hide();
			}
		}

		private void DispatchGoAndHide()
		{
			_onGo?.Invoke();
			Hide();
		}
	}
}
