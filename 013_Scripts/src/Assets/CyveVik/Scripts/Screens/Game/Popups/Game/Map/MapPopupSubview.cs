/*
 * Map popup that shows the navigation map texture with a clickable marker for each map location,
 * and reports the chosen LocationData to its caller. Show stores the callback and activates the
 * popup; picking a marker invokes that callback and then hides the popup.
 */
using UnityEngine;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Core.Systems.Navigation.Model.Data;
using PrinoNo.UILib.Components.Fitting;
using System;
using CyveVik.App.Screens.Common;
using CyveVik.App.Screens.Game.Popups.Game.Map.Items;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.App.Screens.Game.Popups.Game.Map
{
    public class MapPopupSubview : BasePopupSubview
    {
        [SerializeField] private RawImageFitter _rawImageFitter;
        [SerializeField] private MapItem _mapItemPrefab;
        [SerializeField] private RectTransform _transformItemsContainer;

        private Action<LocationData> _onSelected;

        public void Show(Action<LocationData> onSelected)
        {
            _onSelected = onSelected;
            gameObject.SetActive(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The texture is set on each enable and cleared on disable.
            _rawImageFitter.SetTexture(NavigationSystem.GetMapTexture());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _rawImageFitter.SetTexture(null);
        }

        protected override void Awake()
        {
            base.Awake();
            // Markers are built once per instance, one frame after Awake, so the container rect is
            // read after that frame.
            this.CallNextFrame(CreateMapItems);
        }

        private void CreateMapItems()
        {
            var locations = NavigationSystem.GetLocationsForMap();
            var rect = _transformItemsContainer.rect;
            foreach (var locationData in locations)
            {
                var normalized = NavigationSystem.GetNormalizedOnTerrain(locationData.GetCenter());
                // Terrain x and z become rect x and y. Example: a rect at (-100,-50) sized 200x100
                // with normalized (0.25, 0.75) gives (-50, 25).
                var point = Rect.NormalizedToPoint(rect, new Vector2(normalized.x, normalized.z));
                var item = Instantiate(_mapItemPrefab);
                var itemTransform = item.transform;
                // Passing false keeps the local values, so the localPosition set next places the
                // marker inside the container.
                itemTransform.SetParent(_transformItemsContainer, false);
                itemTransform.localPosition = point;
                item.InitWith(locationData, MapItemClickHandler);
            }
        }

        private void MapItemClickHandler(LocationData locationData)
        {
            _onSelected?.Invoke(locationData);
            Hide();
        }
    }
}
