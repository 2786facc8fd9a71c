/*
 * Adds per-activity settings of type T to an activity entity. The entity registers with
 * ActivitiesSettingsModel on Awake and asks the server for the settings under data id 1. When the
 * base prepares the run, the activity starts at once if settings for this ActivityId have arrived.
 * Otherwise a handler is subscribed that starts it once they do, and Sleep removes that handler.
 */
using System.Collections.Generic;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Data;
using CyveVik.Activities.Model.Data.Activities;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Core.Systems.Communication;
using UnityEngine;

namespace CyveVik.Activities.Entities.Activity
{
    public abstract class ActivityEntityWithSettings<T> : BaseActivityEntity, IActivityEntityWithSettings
        where T : BaseSettingsData, new()
    {
        [SerializeField] private GameObject _prefabSettings;
        

        /// <summary>
        /// Ensures the settings handler is added at most once and that Sleep only removes a handler
        /// that was actually added.
        /// </summary>
        private bool _settingsDataHandlerAdded;

        public GameObject PrefabSettings => _prefabSettings;
        protected override List<int> ActivityServerDataIds { get; } = new List<int> {0, 1};
        /// <summary>
        /// Read from the model on each access, so it reflects the latest settings received.
        /// </summary>
        protected T Settings => ActivitiesSettingsModel.GetSettings<T>(ActivityId);


        protected virtual void Awake()
        {
            ActivitiesSettingsModel.RegisterEntity(this);
        }
        
        protected virtual void OnDestroy()
        {
            ActivitiesSettingsModel.UnregisterEntity(ActivityId);
        }
        
        protected override void Sleep()
        {
            base.Sleep();
            RemoveSettingsDataHandlerIfNeed();
        }

        protected override void PrepareActivityRunning()
        {
            base.PrepareActivityRunning();
            // The handler is not removed after the activity starts, so later settings for this id
            // call StartActivityRunning again until Sleep.
            PrepareIfSettingsNotReceived();
            RunIfSettingsReceived();
        }
        
        protected override void RequestActivityDataFromServer()
        {
            base.RequestActivityDataFromServer();
            CommunicationSystem.RequestActivityUntilSuccess<T>(ActivityId, 1, 3f);
        }
        
        private void RemoveSettingsDataHandlerIfNeed()
        {
            if (_settingsDataHandlerAdded)
            {
                ActivitiesSettingsModel.RemoveHandler<T>(DataSettingsHandler);
                _settingsDataHandlerAdded = false;
            }
        }

        private void PrepareIfSettingsNotReceived()
        {
            if (!ActivitiesSettingsModel.HasReceivedSettings(ActivityId) && !_settingsDataHandlerAdded)
            {
                ActivitiesSettingsModel.AddHandler<T>(DataSettingsHandler);
                _settingsDataHandlerAdded = true;
            }
        }
        
        private void RunIfSettingsReceived()
        {
            if (ActivitiesSettingsModel.HasReceivedSettings(ActivityId))
            {
                StartActivityRunning();
            }
        }

        private void DataSettingsHandler(T data)
        {
            // The handler receives settings of type T for every activity, so only data with this
            // ActivityId is acted on.
            if (data.ActivityId == ActivityId) RunIfSettingsReceived();
        }
    }
}
