/*
 * Condition that holds once PresentationsModule reports the activity chosen in the inspector as
 * loaded.
 */
using UnityEngine;
using UnityEngine.Serialization;
using CyveVik.Activities.Model.EnumAttributes;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;


namespace CyveVik.Activities.Modules.Presentations.Components.Conditions
{
    public class PresentationLoadedCondition : BasePresentationCondition
    {
        /// <summary>
        /// FormerlySerializedAs keeps values that were saved under the field's old name, _gameId.
        /// </summary>
        [FormerlySerializedAs("_gameId"), ActivityEnum, SerializeField]
        private int _activityId;

        protected override bool IsConditionRespected()
        {
            return PresentationsModule.IsLoaded(_activityId);
        }
    }
}
