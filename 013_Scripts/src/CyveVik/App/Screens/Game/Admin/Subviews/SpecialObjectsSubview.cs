/*
 * Shows the world map with one marker for each special object, placed at that object's map
 * position, and sends the set of selected objects to the server. Awake builds the markers once.
 * OnEnable and OnDisable attach and release the map texture. The send button writes the ids of the
 * selected markers into the shared SpecialObjectsData, switches to the sending state and forces a
 * send whose callback sets the sent state.
 */
using System.Collections.Generic;
using System.Linq;
using CyveVik.App.Modules.World;
using CyveVik.App.Modules.World.Model.Data;
using CyveVik.App.Modules.World.Model.EnumAttributes;
using CyveVik.App.Screens.Game.Admin.Components;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Systems.Communication;
using CyveVik.Core.Systems.Navigation;
using PrinoNo.EnumLib.Model;
using PrinoNo.UILib.Components.Fitting;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Game.Admin.Subviews
{
    public class SpecialObjectsSubview : BaseAdminSubview
    {
        [SerializeField] private RawImageFitter _rawImageFitter = default;
        [SerializeField] private SpecialObjectItem _specialObjectItemPrefab = default;
        [SerializeField] private RectTransform _transformItemsContainer = default;
        [SerializeField] private Transform _transformTipsContainer = default;
        [SerializeField] private Button _buttonSend = default;
        
        private readonly List<SpecialObjectItem> _specialObjectItems = new List<SpecialObjectItem>();
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // The map texture is fetched again on each enable and dropped on disable, so the
            // fitter holds it only while the subview is active.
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
            _buttonSend.onClick.AddListener(SendClickHandler);
            CreateSpecialObjectItems();
        }

        private void CreateSpecialObjectItems()
        {
            // The container rect is read once in Awake, so markers keep the positions computed
            // from the size the container had at that moment.
            var parentRect = _transformItemsContainer.rect;
            var objectsCount = EnumModel.GetEnumCount<SpecialObjectEnumAttribute>();
            
            // The loop starts at 1, so enum index 0 never gets a marker, and an index with no
            // world object is also skipped.
            for (var i = 1; i < objectsCount; i++)
            {
                var worldObject = WorldModule.GetSpecialObject(i);

                if (worldObject != null)
                {
                    var translation = NavigationSystem.GetNormalizedOnTerrain(worldObject.transform.position);
                    // Terrain x and z become rect x and y; for example, an object at normalized
                    // (0.5, 0.5) in a rect from (-100, -50) with size 200 by 100 lands at (0, 0).
                    var point = Rect.NormalizedToPoint(parentRect, new Vector2(translation.x, translation.z));
                    var item = Instantiate(_specialObjectItemPrefab);
                    var itemT = item.transform;
                    itemT.SetParent(_transformItemsContainer);
                    // The point is in the container's local rect space, so it is assigned as
                    // localPosition after parenting.
                    itemT.localPosition = point;
                    item.InitWith(i, _transformTipsContainer, worldObject.activeSelf);
                    _specialObjectItems.Add(item);
                }
            }    
        }

        private void SendClickHandler()
        {
            var reference = SharedModel.GetOrInitServer<SpecialObjectsData>(Core.Constants.DataIds.SpecialObjects);
            var itemsToBeSent = _specialObjectItems.FindAll(i => i.IsSelected);
            // ActiveIds is replaced as a whole by the selected ids, so an empty selection sends an
            // empty array.
            reference.ActiveIds = itemsToBeSent.ConvertAll(i => i.SpecialObjectId).ToArray();
            SetStateAsSending();
            CommunicationSystem.SendServerShared<SpecialObjectsData>(reference, SetStateAsSent, forceSend: true);
        }
    }
}
