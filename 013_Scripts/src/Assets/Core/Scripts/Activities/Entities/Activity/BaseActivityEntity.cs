/*
 * Base scene entity for an activity. It registers itself with ActivityEntitiesModel, follows state
 * changes of its activity id, and links the running lifecycle to a conditions container. When the
 * state becomes Waking it subscribes to condition changes and, once the conditions hold, prepares
 * running: it resets the activity data, requests server data, moves the state model to preparing
 * and notifies the chat service. When the activity is Running and the conditions stop holding, or
 * the state goes from Running to Sleeping, it finishes: it updates the state model, notifies chat
 * and shows the finish message. Subclasses change behavior through the virtual messages, data id
 * lists and lifecycle methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using static CyveVik.App.Screens.Common.Popups.BasicPopups;
using CyveVik.Core.Entities;
using CyveVik.Core.Model.Activities;
using CyveVik.Activities.Model;
using CyveVik.Activities.Model.Enumerations;
using CyveVik.Activities.Model.EnumAttributes;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Core.Services.Chat;
using CyveVik.Core.Systems.Communication;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;
using PrinoNo.CoreLib.Components.Conditions;
using PrinoNo.EnumLib.Model.Interfaces;

namespace CyveVik.Activities.Entities.Activity
{
    public abstract class BaseActivityEntity : BaseEntity, IActivityEntity, IWithEnum
    {
        public int ActivityId => _activityId;

        public virtual ActivityKind ActivityKind => ActivityKind.Default;

        protected virtual string StartMessage => _startMessage;
        protected virtual string FinishMessage => _finishMessage;

        /// <summary>
        /// Data id lists passed to the chat service when running is prepared; by default each holds
        /// a single 0.
        /// </summary>
        protected virtual List<int> ActivityServerDataIds { get; } = new() {0};
        protected virtual List<int> ActivitySessionDataIds { get; } = new() {0};

        protected virtual string StartButton => _startButton;
        protected virtual string FinishButton => _finishButton;

        /// <summary>
        /// Format arguments for the start and finish messages; empty by default.
        /// </summary>
        protected virtual object[] StartForFormat { get; } = System.Array.Empty<object>();
        protected virtual object[] FinishForFormat { get; } = System.Array.Empty<object>();

        [SerializeField] private string _startMessage;
        [SerializeField] private string _finishMessage;

        [SerializeField] private string _startButton = "Cool";
        [SerializeField] private string _finishButton = "Cool";

        /// <summary>
        /// Serialized values stored under the name _gameId still load into this field.
        /// </summary>
        [FormerlySerializedAs("_gameId")]
        [ActivityEnum]
        [SerializeField]
        private int _activityId;

        [SerializeField]
        private ConditionsContainer _conditionsToRun;

        protected virtual void OnEnable()
        {
            ActivityEntitiesModel.RegisterEntity(this);
            ActivitiesStatesModel.OnActivityStateChanged += ActivityStateChangedHandler;
            // The current state is handled as if it had come from Sleeping. Waking calls WakeUp,
            // and Sleeping calls Sleep without finishing, because the assumed old state is not
            // Running.
            SleepOrWakeUp(ActivityState.Sleeping, ActivitiesStatesModel.GetActivityState(_activityId));
        }

        protected virtual void OnDisable()
        {
            ActivityEntitiesModel.UnregisterEntity(this);
            ActivitiesStatesModel.OnActivityStateChanged -= ActivityStateChangedHandler;
        }

        protected virtual void Sleep()
        {
            // Removing a handler that was never added does nothing, so Sleep is harmless on the
            // first enable.
            _conditionsToRun.OnStateChanged -= StartOrFinishGameRunning;
        }

        protected virtual void WakeUp()
        {
            _conditionsToRun.OnStateChanged += StartOrFinishGameRunning;
            // The conditions are checked right away, because they may already hold when the
            // activity wakes.
            StartOrFinishGameRunning();
        }

        protected virtual void PrepareActivityRunning()
        {
            // Activity data is reset before new server data is requested and before the state
            // model and chat are told about the preparation.
            ResetActivityData();
            RequestActivityDataFromServer();
            ActivitiesStatesModel.PrepareActivityRunning(_activityId);
            ChatService.HandleActivityPrepareRunning(_activityId, ActivityServerDataIds, ActivitySessionDataIds);
        }

        protected virtual void StartActivityRunning()
        {
            ActivitiesStatesModel.StartActivityRunning(_activityId);
            Message.ShowIfNotEmpty(StartMessage, StartButton, forFormat: StartForFormat);
        }

        protected virtual void FinishActivityRunning()
        {
            ActivitiesStatesModel.FinishActivityRunning(_activityId);
            ChatService.HandleActivityFinish(_activityId);
            Message.ShowIfNotEmpty(FinishMessage, FinishButton, forFormat: FinishForFormat);
        }

        protected virtual void RequestActivityDataFromServer()
        {
            // Requests universal activity data for this activity id; subclasses may override the
            // request.
            CommunicationSystem.RequestActivityUntilSuccess<UniversalServerActivityData>(ActivityId, Core.Constants.DataIds.Universal);
        }

        private void ResetActivityData()
        {
            ActivitiesModel.ResetDataFor(ActivityId);
        }

        private void ActivityStateChangedHandler
        (
            int id,
            ActivityState oldState,
            ActivityState newState
        )
        {
            // Events for other activities are ignored.
            if (_activityId == id)
                SleepOrWakeUp(oldState, newState);
        }

        private void SleepOrWakeUp(ActivityState oldState, ActivityState newState)
        {
            // Only Sleeping and Waking are handled here; moves into any other state change nothing
            // in this entity.
            switch (newState)
            {
                case ActivityState.Sleeping:
                    FinishGameRunningIfWas(oldState);
                    Sleep();
                    break;
                case ActivityState.Waking:
                    WakeUp();
                    break;
            }
        }

        private void FinishGameRunningIfWas(ActivityState oldState)
        {
            // Running is finished only when it was actually running, so waking and then sleeping
            // again shows no finish message.
            if (oldState == ActivityState.Running)
                FinishActivityRunning();
        }

        private void StartOrFinishGameRunning()
        {
            var state = ActivitiesStatesModel.GetActivityState(_activityId);
            var respected = _conditionsToRun.AreRespected;

            // Waking with the conditions met starts preparation, and Running with the conditions
            // unmet finishes; every other combination does nothing.
            switch (state)
            {
                case ActivityState.Waking when respected:
                    PrepareActivityRunning();
                    break;
                case ActivityState.Running when !respected:
                    FinishActivityRunning();
                    break;
            }
        }
    }
}
