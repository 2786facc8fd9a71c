/*
 * Base class for components that a parent IPhotonViewProvider's PhotonView serializes. Binding is
 * tried on enable and on start, and afterwards follows the provider's OnBindingStateChanged event.
 * While bound, the observer sits in the view's ObservedComponents. Every message starts with a
 * time bucket and continues with the subclass's ProcessSend or ProcessReceive data, and the
 * subclass also gets a per-frame ProcessFrame through the player loop module.
 */
using System;
using System.Collections.Generic;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Network.Model.Interfaces;
using Photon.Pun;
using UnityEngine;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;

namespace CyveVik.Core.Services.Network.Components
{
    public abstract class BasePhotonObserver : MonoBehaviour, IPunObservable, IUpdateLooped
    {
        private static float MaxPhotonObserverInterval =>
            SharedModel.EventSettings.MaxPhotonObserverInterval;

		private IPhotonViewProvider _photonViewProvider;
        private PhotonView _photonView;
        protected bool IsPhotonViewBind { get; private set; }
		protected bool IsMine => _photonView != null && _photonView.IsMine;

        void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (!IsPhotonViewBind && _photonView == null)
            {
                return;
            }

            if (stream.IsWriting)
            {
                // The value is the number of whole intervals elapsed, for example 6 at time 3.2
                // with a 0.5 interval. Under UnreliableOnChange, Photon skips unchanged data, so
                // this changing value forces a send at least once per interval.
                stream.SendNext((int)(Time.time / MaxPhotonObserverInterval));

                ProcessSend(stream, info);
                return;
            }

			// Reads and discards the time bucket so the subclass reads from the start of its own
			// data.
			stream.ReceiveNext();

            ProcessReceive(stream, info);
        }

        protected abstract void ProcessSend(PhotonStream stream, PhotonMessageInfo info);
        protected abstract void ProcessReceive(PhotonStream stream, PhotonMessageInfo info);

        void IUpdateLooped.ProcessUpdate() => ProcessFrame();
        protected abstract void ProcessFrame();

        protected virtual void OnEnable()
		{
            PlayerLoopModule.Add(this);

			BindIfNeedAndCan();
		}

		/// <summary>
		/// Tried again in Start in case the provider's view was not yet available during OnEnable.
		/// </summary>
		protected virtual void Start() => BindIfNeedAndCan();

		protected virtual void OnDisable()
		{
            PlayerLoopModule.Remove(this);

            UnbindIfCan();
		}

		protected virtual void OnDestroy() => UnbindIfCan();

		protected virtual void HandlePhotonViewBind()
		{
		}

        protected virtual void HandlePhotonViewUnbind()
		{
		}

        private void BindIfNeedAndCan()
		{
			BindToPhotonViewProviderIfNeedAndCan();
			BindToPhotonViewIfNeedAndCan(_photonViewProvider?.PhotonView);
		}

		private void BindToPhotonViewProviderIfNeedAndCan()
        {
            if (_photonViewProvider is null)
            {
                _photonViewProvider = gameObject.GetComponentInParent<IPhotonViewProvider>();
                if (_photonViewProvider != null)
                {
                    _photonViewProvider.OnBindingStateChanged += BindingStateChangedHandler;
                }
            }
        }

		private void BindToPhotonViewIfNeedAndCan(PhotonView photonView)
        {
            if (!IsPhotonViewBind && photonView != null)
			{
				// Entries of destroyed components compare equal to null in Unity and are removed
				// before this observer is added.
				photonView.ObservedComponents.RemoveAll(o => o == null);

                photonView.ObservedComponents.Add(this);
				// Sorting by type name gives every client the same order of observed components.
				// Each observer reads its values from one shared stream in that order.
				photonView.ObservedComponents.Sort(ComparisonByTypeName);
				photonView.Synchronization = ViewSynchronization.UnreliableOnChange;

				_photonView = photonView;
				IsPhotonViewBind = true;

				HandlePhotonViewBind();
            }
        }

        /// <summary>
        /// Safe to call repeatedly, from both OnDisable and OnDestroy, because each step checks its
        /// own bound state first.
        /// </summary>
        private void UnbindIfCan()
		{
			UnbindFromPhotonViewProviderIfCan();
			UnbindFromPhotonViewIfCan();
		}

		private void UnbindFromPhotonViewProviderIfCan()
		{
			if (_photonViewProvider != null)
			{
				_photonViewProvider.OnBindingStateChanged -= BindingStateChangedHandler;
				_photonViewProvider = null;
			}
		}

		private void UnbindFromPhotonViewIfCan()
		{
			if (IsPhotonViewBind)
            {
				if (_photonView != null)
				{
					_photonView.ObservedComponents.Remove(this);
					_photonView = null;
				}

				IsPhotonViewBind = false;

				HandlePhotonViewUnbind();
			}
		}

        /// <summary>
        /// Tracks the provider's view. An unbound observer binds when a view appears, and a bound
        /// one unbinds when the view is gone.
        /// </summary>
        private void BindingStateChangedHandler()
        {
			PhotonView curView = _photonViewProvider?.PhotonView;

			if (!IsPhotonViewBind)
			{
				if (curView != null)
				{
					BindToPhotonViewIfNeedAndCan(curView);
				}
			}
			else if (curView == null)
			{
				UnbindFromPhotonViewIfCan();
			}
        }

        private static int ComparisonByTypeName(Component x, Component y) =>
            string.CompareOrdinal(x.GetType().Name, y.GetType().Name);
    }
}
