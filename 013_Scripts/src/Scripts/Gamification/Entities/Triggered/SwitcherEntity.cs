/*
 * Cycles through a list of GameObjects when triggered. It deactivates the first active one and
 * activates the next one, or the previous one when reversed, wrapping at both ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Gamification.Entities.Triggered
{
    public class SwitcherEntity : BaseTriggeredEntity
    {
        [SerializeField]
        private List<GameObject> _gameObjects;
        [SerializeField]
        private bool _useReverse;

        protected override void HandleTriggerAction()
        {
            var indexOfActive = _gameObjects.FindIndex(match: (g) => g.activeSelf);

            // With no active object there is nothing to advance from, so the trigger does nothing.
            if (indexOfActive < 0) return;

            var count = _gameObjects.Count;

            // Both neighbours wrap around. With 3 objects and index 0 active, the previous one is
            // 2 and the next one is 1.
            var indexOfPrevious = indexOfActive > 0 ? indexOfActive - 1 : count - 1;

            var indexOfNext = indexOfActive < count - 1 ? indexOfActive + 1 : 0;

            _gameObjects[indexOfActive].SetActive(false);

            _gameObjects[_useReverse ? indexOfPrevious : indexOfNext].SetActive(true);
        }
    }
}
