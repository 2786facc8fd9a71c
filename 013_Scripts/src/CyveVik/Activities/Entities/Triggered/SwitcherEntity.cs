using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Activities.Entities.Triggered
{
    /// <summary>
    /// Cycles which object of the list is active. On trigger it deactivates the first active object
    /// and activates the next one, or the previous one when _useReverse is set, wrapping at both
    /// ends.
    /// </summary>
    public class SwitcherEntity : BaseTriggeredEntity
    {
        [SerializeField] private List<GameObject> _gameObjects;
        [SerializeField] private bool _useReverse;
        

        protected override void HandleTriggerAction()
        {
            var indexActive = _gameObjects.FindIndex(g => g.activeSelf);

            // When no object is active, nothing changes.
            if (indexActive >= 0)
            {
                var count = _gameObjects.Count;
                // Example: count 3 with index 0 active gives previous 2 and next 1, and index 2
                // gives next 0. With a single object both are 0, so it ends up active again.
                var newIndexPrev = indexActive > 0 ? indexActive - 1 : count - 1;
                var newIndexNext = indexActive < count - 1 ? indexActive + 1 : 0;

                _gameObjects[indexActive].SetActive(false);
                _gameObjects[_useReverse ? newIndexPrev : newIndexNext].SetActive(true);
            }
        }
    }
}
