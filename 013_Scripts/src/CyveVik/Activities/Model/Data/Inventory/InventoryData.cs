/*
 * Holds a time-based inventory whose counts are derived from Time.time on each read rather than
 * updated every frame. Each item holds stocks plus items produced since _startProductionTime, at
 * one item per _productionDuration, up to MaxNum. An item can be applied once CanApplyProgress
 * reaches 1. Init sets the starting stock, and each Apply takes one item and restarts the clocks
 * when needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Model.Data.Inventory
{ 
    public class InventoryData
    {
        public InventoryItemData GetItem(int itemId)
        {
            return CollectionsUtil.GetOrAddNew(itemId, _itemById);
        }
        
        private readonly Dictionary<int, InventoryItemData> _itemById = new Dictionary<int, InventoryItemData>();
    }
    
    public class InventoryItemData : Interfaces.IInventoryItemReadonly
    {
        private float _startCanApplyTime;
        private float _startProductionTime;
        private int _numStocks;
        private InventoryItemParamsData _itemParams = new InventoryItemParamsData();
        
        public int MaxNum => _itemParams._maxNum;
        /// <summary>
        /// Example: 3 stocks, a production duration of 2 and 5 seconds elapsed give 2 produced, so
        /// 5 in total when MaxNum is at least 5.
        /// </summary>
        public int CurrentNum => _numStocks + NumProduced;
        /// <summary>
        /// The fractional part of production, for example 2.5 gives 0.5, and a full 1 once at
        /// MaxNum.
        /// </summary>
        public float ProductionProgress => IsMaxNumNow ? 1f : NonClampedProduction % 1f;
        /// <summary>
        /// Example: a duration of 0.5 reaches 1 half a second after _startCanApplyTime; a start in
        /// the future gives a negative ratio, clamped to 0.
        /// </summary>
        public float CanApplyProgress => Mathf.Clamp01((Time.time - _startCanApplyTime) / _itemParams._canApplyDuration);
        public bool CanApply => CanApplyProgress >= 1f;
        
        private float NonClampedProduction => (Time.time - _startProductionTime) / _itemParams._productionDuration;
        /// <summary>
        /// Capped so that stocks plus produced items never exceed MaxNum.
        /// </summary>
        private int NumProduced => Mathf.Min((int)NonClampedProduction, MaxNum - _numStocks);
        private bool IsMaxNumNow => CurrentNum == MaxNum;
        
        public void Init(InventoryItemParamsData itemParams)
        {
            _itemParams = itemParams;
            // Resets stocks to _startNum and restarts the production clock. Starting empty delays
            // applying until the first item is produced.
            UpdateProduction(_itemParams._startNum);
            UpdateStartCanApplyTime(_itemParams._startNum == 0);
        }
        
        public void Apply()
        {
            var wasMax = IsMaxNumNow;
            // Both states are captured before the decrement. Apply does not check CanApply or the
            // count itself.
            var wasLast = CurrentNum == 1;

            --_numStocks;

            // A full item had production stalled at MaxNum, so the clock restarts with MaxNum - 1
            // stocks. Otherwise it keeps running and partial progress is kept.
            UpdateProductionIfNeed(wasMax);
            UpdateStartCanApplyTime(wasLast);
        }

        private void UpdateStartCanApplyTime(bool wasLast)
        {
            // After using the last item, applying waits for the rest of the current production.
            // Example: a duration of 2 and progress 0.25 give a 1.5 second delay; otherwise
            // applying is allowed at once.
            _startCanApplyTime = Time.time + (wasLast ? _itemParams._productionDuration * (1 - ProductionProgress) : 0f);
        }

        private void UpdateProductionIfNeed(bool wasMax)
        {
            if (wasMax) UpdateProduction(MaxNum - 1);
        }

        private void UpdateProduction(int numStocks)
        {
            _numStocks = numStocks;
            _startProductionTime = Time.time;
        }
    }
    
    [Serializable]
    public class InventoryItemParamsData
    {
        [SerializeField] public int _startNum = 0;
        [SerializeField] public int _maxNum = 10;
        [SerializeField] public float _productionDuration = 2f;
        [SerializeField] public float _canApplyDuration = 0.5f;
    }
}
