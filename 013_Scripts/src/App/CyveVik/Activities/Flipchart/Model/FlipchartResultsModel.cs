/*
 * Reads, writes and resets the flipchart results of each role, stored as event shared data on the
 * server. Each role's record lives under a data id derived from the role id. Every write stamps
 * the record with the activity start id, so a later read can tell results of an earlier run apart.
 * ClearResultsOfPreviousGame reads the record first and, only if it holds user card indexes from a
 * different start, sends an empty card status to the session room.
 */
using System;
using CyveVik.Activities.Modules.Flipchart.Entities;
using CyveVik.Activities.Modules.Flipchart.Model.Data;
using CyveVik.Core.Model.Shared;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using UnityEngine;

namespace CyveVik.Activities.Modules.Flipchart.Model
{
    public static class FlipchartResultsModel
    {
        /// <summary>
        /// Shifts role ids into a separate id range; role 3 maps to data id 1003.
        /// </summary>
        private const int IdOffset = 1000;

        public static void GetResults(int roleId, Action<FlipchartResultsData> onCompleted)
        {
            // A failed request is logged and reported as a null result, so every callback must
            // handle null.
            ServerService.RequestEventSharedData(SharedModel.EventId, GetDataId(roleId), onCompleted, exception =>
             {
                 Debug.LogException(exception);
                 onCompleted.Invoke(null);
             });
        }
        
        public static void UpdateResults(int roleId, int activityId, FlipchartResultsData data)
        {
            try
            {
                // The start id stamp is what ClearResultsOfPreviousGame compares to recognise
                // results of an earlier run.
                data.ActivityStartId = FlipchartActivityEntity.GetActivityStartId(activityId);
                data.DataId = GetDataId(roleId);
                ServerService.UpdateEventSharedData(SharedModel.EventId, data, null, Debug.LogException);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
        
        public static void ClearResultsOfPreviousGame(int roleId, int roomId, int activityId, Action<bool> onComplete)
        {
            try
            {
                GetResults(roleId, data =>
                {
                    if (data != null && data.IndexesOfUserCards.Count > 0 &&
                        data.ActivityStartId != FlipchartActivityEntity.GetActivityStartId(activityId))
                    {
                        
                        // A status with DataId 0 and only the room id set is the reset message;
                        // the stored results record itself is not changed here.
                        var dataToClear = new FlipchartRealtimeCardsStatusData
                        {
                            DataId = 0,
                            RoomId = roomId,
                        };
                        
                        CommunicationSystem.SendSessionRoom(dataToClear, true);
                        onComplete?.Invoke(true);
                    }
                    else
                    {
                        onComplete?.Invoke(false);
                    }
                });
            }
            catch (Exception exception)
            {
                // Only exceptions thrown while issuing the request land here; a request that fails
                // later reaches the callback as null data instead.
                Debug.LogException(exception);
                onComplete?.Invoke(false);
            }
        }
        
        private static int GetDataId(int roleId) => IdOffset + roleId;
    }
}
