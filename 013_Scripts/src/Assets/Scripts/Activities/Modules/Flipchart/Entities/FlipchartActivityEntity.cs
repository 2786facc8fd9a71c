/*
 * Scene entity for a flipchart activity that exposes its serialized question, left and right card
 * containers and background sprites. It also records a start id per activity when the activity
 * begins running, readable through a static lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using CyveVik.Activities.Entities.Activity;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.Activities.Model.Utils;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Activities.Modules.Flipchart.Entities
{
    public class FlipchartActivityEntity
        : ActivityEntityWithSettings<FlipchartCustomViewSettingsData>
    {
        /// <summary>
        /// Static, so the ids are shared by every entity and outlive any one of them; a later run
        /// of the same activity overwrites its entry.
        /// </summary>
        private static readonly Dictionary<int, long> ActivityStartIdByActivityId = new Dictionary<int, long>();

        [SerializeField] private string _question;
        [SerializeField] private Transform _leftCards;
        [SerializeField] private Transform _rightCards;
        [SerializeField] private Sprite[] _spritesBackgrounds;

        public static long GetActivityStartId(int activityId)
        {
            return CollectionsUtil.GetOrDefault(activityId, ActivityStartIdByActivityId);
        }

        public string GetQuestion()
        {
            return _question;
        }

        public Transform GetLeftCards()
        {
            return _leftCards;
        }

        public Transform GetRightCards()
        {
            return _rightCards;
        }

        public Sprite[] GetSpritesBackgrounds()
        {
            return _spritesBackgrounds;
        }

        protected override void StartActivityRunning()
        {
            // Stored before the base start runs, so code reached from base.StartActivityRunning
            // can already read this run's id.
            ActivityStartIdByActivityId[ActivityId] = ActivitiesUtil.GetActivityStartId(ActivityId);

            base.StartActivityRunning();
        }
    }
}
