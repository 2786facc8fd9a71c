/*
 * The base for a game's settings form. The non-generic part wires the send, close and background
 * buttons to events that the admin view handles. The generic part keeps a typed Data copy filled
 * from server-shared data whose id matches DataId. Subclasses only map Data to and from their UI
 * and perform the send.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.Data;
using CyveVik.Gamification.Model.EnumAttributes;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.EnumLib.Components;
using PrinoNo.EnumLib.Model;

namespace CyveVik.Gamification.Screens.Subviews.Games.Items
{
    public abstract class BaseGameSettingsItem : MonoBehaviour
    {
        [SerializeField] private TMP_Text _textName;
        [SerializeField] private Button _buttonSend;
        [SerializeField] private Button _buttonClose;
        [SerializeField] private Button _buttonBackground;
        
        public event Action OnStartSending = () => { };
        public event Action OnSendingSuccess = () => { };
        public event Action OnWantClose = () => { };

        public int GameId { get; private set; }
        protected int DataId { get; private set; }

        public virtual void Init(int gameId, int dataId)
        {
            GameId = gameId;
            _textName.text = EnumModel.GetEnumName<GameEnumAttribute>(gameId);
            DataId = dataId;
        }

        protected virtual void OnEnable()
        {
            _buttonSend.onClick.AddListener(SendClickHandler);
            _buttonClose.onClick.AddListener(CloseOrBackgroundClickHandler);
            _buttonBackground.onClick.AddListener(CloseOrBackgroundClickHandler);
        }

        protected virtual void OnDisable()
        {
            _buttonSend.onClick.RemoveListener(SendClickHandler);
            _buttonClose.onClick.RemoveListener(CloseOrBackgroundClickHandler);
            _buttonBackground.onClick.RemoveListener(CloseOrBackgroundClickHandler);
        }

        protected abstract void Send(Action onSuccess);

        private void SendClickHandler()
        {
            // The start event fires before Send. The success event itself is passed to Send as the
            // callback, so listeners hear of success only when the subclass invokes it.
            OnStartSending?.Invoke();
            Send(OnSendingSuccess);
        }

        private void CloseOrBackgroundClickHandler()
            => OnWantClose?.Invoke();
    }

    public abstract class BaseGameSettingsItem<T> : BaseGameSettingsItem
        where T : BaseSettingsData, new()
    {
        /// <summary>
        /// Starts as a fresh instance, so subclasses can read Data before any server data arrives.
        /// </summary>
        protected T Data { get; private set; } = new T();
        
        protected abstract void SetUiFromData();
        
        protected override void OnEnable()
        {
            base.OnEnable();
            EventSharedModel.DataEvents.AddHandler<T>(HandleData);
            // Deferred one frame so that Init, called right after Instantiate, has set DataId even
            // when the instance was enabled on creation.
            CoroutinesUtil.CallNextFrame(this, HandleOrRequestData);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            EventSharedModel.DataEvents.RemoveHandler<T>(HandleData);
        }

        private void HandleOrRequestData()
        {
            if (EventSharedModel.HasServerData(DataId))
                HandleData(EventSharedModel.GetOrInitServer<T>(DataId));
            else
            {
                // With no cached data, the fresh Data is tagged with this form's id, so a Send
                // made before any reply still targets this form's entry.
                Data.DataId = DataId;
                CommunicationSystem.RequestSharedUntilSuccess<T>(DataId);
            }
        }

        private void HandleData(T data)
        {
            // Data events for other entries of the same type are ignored, for example another
            // game's timer settings.
            if (data.DataId != DataId)
                return;

            Data = data;
            SetUiFromData();
        }
    }
}
