/*
 * Publishes the popups assigned in the inspector through static properties, so any code can reach
 * them as BasicPopups.Message and the like. The properties stay null until this component's Awake
 * runs, and a second instance would overwrite them.
 */
using UnityEngine;
using CyveVik.App.Screens.Common.Popups.Confirm;
using CyveVik.App.Screens.Common.Popups.Loading;
using CyveVik.App.Screens.Common.Popups.Message;
using CyveVik.App.Screens.Common.Popups.NativeBrowsing;

namespace CyveVik.App.Screens.Common.Popups
{
	public class BasicPopups : MonoBehaviour
	{
		[SerializeField]
		private MessagePopupSubview _messagePopupSubview = null;

		[SerializeField]
		private ConfirmPopupSubview _confirmPopupSubview = null;

		[SerializeField]
		private LoadingPopupSubview _loadingPopupSubview = null;

		[SerializeField]
		private NativeBrowsingPopupSubview _nativeBrowsingPopupSubview = null;

		/// <summary>
		/// The private setters leave Awake as the only place that assigns these.
		/// </summary>
		public static MessagePopupSubview Message { get; private set; }
		public static ConfirmPopupSubview Confirm { get; private set; }
		public static LoadingPopupSubview Loading { get; private set; }
		public static NativeBrowsingPopupSubview NativeBrowsing { get; private set; }

		private void Awake()
		{
			Message = _messagePopupSubview;
			Confirm = _confirmPopupSubview;
			Loading = _loadingPopupSubview;
			NativeBrowsing = _nativeBrowsingPopupSubview;
		}
	}
}
