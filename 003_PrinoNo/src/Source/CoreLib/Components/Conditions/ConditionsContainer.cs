/*
 * Combines every BaseConditionChecker on the same GameObject into one AreRespected flag and raises
 * OnStateChanged only when that flag flips. Checkers are gathered by Init or Awake, whichever runs
 * first, then subscribed and recomputed. They stay subscribed while the component is disabled
 * unless _toCheckWhenInactive is off, and are unsubscribed on destroy. _wereCheckersActivated
 * keeps each subscribe paired with one unsubscribe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.CoreLib.Components.Conditions
{
    [AddComponentMenu("PrinoNo/" + nameof(ConditionsContainer))]
    public sealed class ConditionsContainer : MonoBehaviour
    {
        [SerializeField] private bool _toCheckWhenInactive = true;
        [SerializeField] private Mode _mode;

        private bool _wereCheckersActivated;

        private readonly List<BaseConditionChecker> _conditionCheckers = new List<BaseConditionChecker>();

        public bool AreRespected { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so the event is never null.
        /// </summary>
        public event Action OnStateChanged = () => { };

        public void Init()
        {
            InitImpl();
        }

        private void Awake()
        {
            InitImpl();
        }

        private void OnEnable()
        {
            ActivateCheckersIfNotYet();
            UpdateState();
        }

        private void OnDisable()
        {
            if (!_toCheckWhenInactive)
            {
                DeactivateCheckersIfNeed();
            }
        }

        private void OnDestroy()
        {
            DeactivateCheckersIfNeed();
        }

        private void InitImpl()
        {
            // The count guard makes repeated Init and Awake calls gather checkers only once; a
            // container with no checkers queries again on each call.
            if (_conditionCheckers.Count == 0)
            {
                _conditionCheckers.AddRange(GetComponents<BaseConditionChecker>());
                _conditionCheckers.ForEach(c => c.UpdateState());
            }

            ActivateCheckersIfNotYet();

            UpdateState();
        }

        private void ActivateCheckersIfNotYet()
        {
            if (!_wereCheckersActivated)
            {
                foreach (var conditionChecker in _conditionCheckers)
                {
                    conditionChecker.AddHandlers();
                    conditionChecker.OnStateChanged += UpdateState;
                    conditionChecker.UpdateState();
                }

                _wereCheckersActivated = true;
            }
        }

        private void DeactivateCheckersIfNeed()
        {
            if (_wereCheckersActivated)
            {
                foreach (var conditionChecker in _conditionCheckers)
                {
                    conditionChecker.RemoveHandlers();
                    conditionChecker.OnStateChanged -= UpdateState;
                }

                _wereCheckersActivated = false;
            }
        }

        private void UpdateState()
        {
            bool newState = AreConditionsRespected();
            // AreRespected starts false, so a first result of false raises no event and listeners
            // must read the initial value themselves.
            if (AreRespected != newState)
            {
                AreRespected = newState;
                OnStateChanged?.Invoke();
            }
        }

        private bool AreConditionsRespected()
        {
            foreach (var c in _conditionCheckers)
            {
                if (c.IsRespected && _mode == Mode.AnyNeedRespected)
                {
                    return true;
                }

                if (!c.IsRespected && _mode == Mode.AllNeedRespected)
                {
                    return false;
                }
            }

            // Reached only when no checker decided early: in All mode every checker passed, so
            // true; in Any mode none passed, so false unless the list is empty. Example: Any mode
            // with zero checkers returns true.
            return _conditionCheckers.Count == 0 || _mode != Mode.AnyNeedRespected;
        }

        private enum Mode
        {
            AllNeedRespected,
            AnyNeedRespected,
        }
    }
}
