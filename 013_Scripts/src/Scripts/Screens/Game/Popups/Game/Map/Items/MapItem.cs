/*
 * A clickable map marker. InitWith stores a location and a callback, activates the marker and
 * shows the location's localized name as its tip; a click passes the stored location back to the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Modules.Localization.Components.Localizers;
using CyveVik.Core.Systems.Navigation.Model.Data;

namespace CyveVik.App.Screens.Game.Popups.Game.Map.Items
{
    public class MapItem : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private TextMeshProLocalizer _textTip;

        private LocationData _locationData;
        private Action<LocationData> _onClicked;

        public void InitWith(LocationData locationData, Action<LocationData> onClicked)
        {
            _locationData = locationData;
            _onClicked = onClicked;

            gameObject.SetActive(true);
            UpdateView(locationData);
        }

        private void Awake()
        {
            _button.onClick.AddListener(ClickHandler);
        }

        private void UpdateView(LocationData locationData)
        {
            _textTip.ChangeId(locationData._nameOnMapLocalizationId);
        }

        private void ClickHandler()
        {
            // Before InitWith the callback is null, so a click does nothing.
            _onClicked?.Invoke(_locationData);
        }
    }
}
