/*
 * Condition that holds while PresentationsModule.IsLoaded reports the game chosen in the inspector
 * as _gameId.
 */
using UnityEngine;
using CyveVik.Gamification.Model.EnumAttributes;

namespace CyveVik.Gamification.Modules.Presentations.Components.Conditions
{
    public class PresentationLoadedCondition : BasePresentationCondition
    {
        [GameEnum]
        [SerializeField] private int _gameId = default;

        protected override bool IsConditionRespected() => PresentationsModule.IsLoaded(_gameId);
    }
}
