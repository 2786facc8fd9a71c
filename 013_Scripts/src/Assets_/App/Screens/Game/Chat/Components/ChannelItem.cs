/*
 * A chat channel row. Set stores the channel data and the owner's callback and fills the name
 * through BadgeUtil. Pressing the button passes this row to the callback, and the owner shows the
 * choice through SetSelectState.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Modules.Loadings.Components;
using CyveVik.Core.Services.Chat.Model.Data;

namespace CyveVik.App.Screens.Game.Chat.Components
{
    public class ChannelItem : MonoBehaviour
    {
        [SerializeField] private Button _buttonSelect;
        [SerializeField] private TextMeshProUGUI _textName;
        [SerializeField] private LoadingHelper _loadingHelper;
        [SerializeField] private GameObject _gameObjectSelected;

        /// <summary>
        /// Null until Set runs. The listener uses ?. so a click before Set does nothing.
        /// </summary>
        private Action<ChannelItem> _onWantSelect;

        public VisibleChannelData VisibleChannelData { get; private set; }

        public void Set(VisibleChannelData channelData, Action<ChannelItem> onWantSelect)
        {
            VisibleChannelData = channelData;
            _onWantSelect = onWantSelect;

            BadgeUtil.Set(channelData, _textName, null, false, _loadingHelper);
        }

        public void SetSelectState(bool isSelected)
        {
            _gameObjectSelected.SetActive(isSelected);
        }

        private void Awake()
        {
            // The lambda reads the field when the click happens, so a later Set swaps the callback
            // without adding a new listener.
            _buttonSelect.onClick.AddListener(() => _onWantSelect?.Invoke(this));
        }
    }
}
