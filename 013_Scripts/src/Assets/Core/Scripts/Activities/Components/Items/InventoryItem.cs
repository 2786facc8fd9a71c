/*
 * Shows one inventory item of the current activity: its count, two circular progress fills and an
 * apply button. On enable it fetches the read-only item data from InventoryModel, seeds the cached
 * fill angles from the circles, shows the count container only for items that can hold more than
 * one, and subscribes its input handlers. Update polls the item data every frame and writes to the
 * UI only when a displayed value differs from the cached one. Both the button and, if enabled, a
 * non-ray gaze trigger call ClickHandler, which asks InventoryModel to apply the item only while
 * the data reports CanApply.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.GazeTrigger.Interfaces;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Interfaces;
using PrinoNo.UILib.Components.Graphics;

namespace CyveVik.Activities.Components.Items
{
    public class InventoryItem : BaseActivityComponent
    {
        [SerializeField]
        private int _itemId;

        [SerializeField]
        private BaseCircleGraphic _circleProductionProgress;

        [SerializeField]
        private BaseCircleGraphic _circleCanApplyProgress;

        [SerializeField]
        private TextMeshProUGUI _textCurrentNum;

        [SerializeField]
        private Button _buttonApply;

        [SerializeField]
        private GameObject _gameObjectNumContainer;

        [SerializeField]
        private bool _useNonRayGazeTrigger;

        private IInventoryItemReadonly _itemData;
        
        /// <summary>
        /// int.MinValue serves as a "nothing shown yet" value so the first Update always writes the
        /// count text.
        /// </summary>
        private int _lastCurrentNum = int.MinValue;
        /// <summary>
        /// Cached fill angles in whole degrees, compared against new values so circles are not
        /// re-assigned every frame.
        /// </summary>
        private int _lastProductionAngle;
        private int _lastCanApplyAngle;

        private void OnEnable() 
        {
            InitValues();
            InitNumContainerState();
            AddHandlers();
        }

        private void OnDisable()
        {
            RemoveHandlers();
        }

        private void Update()
        {
            UpdateCurrentNumIfNeed();
            
            // Relies on _itemData set in OnEnable, which Unity runs before the first Update.
            UpdateProgressIfNeed(_circleProductionProgress, _itemData.ProductionProgress, ref _lastProductionAngle);
            UpdateProgressIfNeed(_circleCanApplyProgress, _itemData.CanApplyProgress, ref _lastCanApplyAngle);
        }

        private void InitValues()
        {
            _itemData = InventoryModel.GetInventoryItem(ActivityId, _itemId);
            // Seeding from the circle's current fill, truncated to an int, prevents a needless
            // write when the progress already matches.
            _lastProductionAngle = (int)_circleProductionProgress.AngleFill;
            _lastCanApplyAngle = (int)_circleCanApplyProgress.AngleFill;
        }

        private void InitNumContainerState()
        {
            // An item whose MaxNum is 1 or less shows no count.
            _gameObjectNumContainer.SetActive(_itemData.MaxNum > 1);
        }

        private void AddHandlers()
        {
            _buttonApply.onClick.AddListener(ClickHandler);
            // The flag must not change between enable and disable, so that removal matches the
            // subscription.
            if (_useNonRayGazeTrigger) 
                GazeTriggerModel.OnWantTriggerAction += WantTriggerActionHandler;
        }

        private void RemoveHandlers()
        {
            _buttonApply.onClick.RemoveListener(ClickHandler);
            if (_useNonRayGazeTrigger) 
                GazeTriggerModel.OnWantTriggerAction -= WantTriggerActionHandler;
        }

        private void UpdateCurrentNumIfNeed()
        {
            var currentNum = _itemData.CurrentNum;
            
            if(currentNum != _lastCurrentNum)
            {
                _textCurrentNum.text = currentNum.ToString();
                _lastCurrentNum = currentNum;
            }
        }

        private void WantTriggerActionHandler(IGazeTrigger trigger)
        {
            // Ray-based gaze triggers are ignored here; only non-ray triggers act as a click.
            if (trigger.IsNonRay)
                ClickHandler();
        }

        private void ClickHandler()
        {
            if (_itemData.CanApply)
                InventoryModel.ApplyInventoryItem(ActivityId, _itemId);
        }

        private static void UpdateProgressIfNeed(BaseCircleGraphic circle, float progress, ref int lastAngle)
        {
            // Progress in 0..1 maps to degrees and is truncated: 0.5 gives 180 and 0.999 gives
            // 359. The circle is written only when the whole-degree value changes.
            var angle = (int)(progress * 360f);

            if (angle != lastAngle)
            {
                circle.AngleFill = angle;
                lastAngle = angle;
            }
        }
    }
}
