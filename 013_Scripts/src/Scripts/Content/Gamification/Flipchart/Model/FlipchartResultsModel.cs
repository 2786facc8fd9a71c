/*
 * Static helpers that read, write and reset a role's flipchart results kept as event-shared server
 * data, each role under data id 1000 + roleId. UpdateResults stamps the data with the activity id
 * that FlipchartGameEntity recorded when the game started. ClearResultsOfPreviousGame compares
 * that stamp to find results left from an earlier run and, when it finds them, sends an empty
 * realtime card status to the room. Failures are logged and reported to callers as null or false.
 */
using System;
using CyveVik.Core.Model.Models.EventShared;
using CyveVik.Core.Services.Server;
using CyveVik.Core.Systems.Communication;
using CyveVik.Gamification.Modules.Flipchart.Entities;
using CyveVik.Gamification.Modules.Flipchart.Model.Data;
using UnityEngine;

namespace CyveVik.Gamification.Modules.Flipchart.Model
{
    public static class FlipchartResultsModel
    {
        public static void GetResults(int roleId, Action<FlipchartResultsData> onCompleted)
        {
            ServerService.RequestEventSharedData(EventSharedModel.EventId, GetDataId(roleId), onCompleted,
                exception =>
                {
                    // On a failed request, onCompleted still runs but receives null, so every
                    // caller must handle null data.
                    Debug.LogException(exception);
                    onCompleted.Invoke(null);
                });
        }

        public static void UpdateResults(int roleId, int gameId, FlipchartResultsData data)
        {
            try
            {
                // Uses the activity id captured in FlipchartGameEntity.StartGameRunning for this
                // game id.
                data.LastActivityId = FlipchartGameEntity.GetGetLastActivityId(gameId);
                data.DataId = GetDataId(roleId);
                // No success callback is passed, so a failed write is only logged.
                ServerService.UpdateEventSharedData(EventSharedModel.EventId, data, null, Debug.LogException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        
        public static void ClearResultsOfPreviousGame(int roleId, int roomId, int gameId, Action<bool> onComplete)
        {
            try
            {
                GetResults(roleId, data =>
                {
                    // Resets only when stored results exist, are non-empty and come from another
                    // run. For example, a stored id of 5 against a current id of 7 resets and
                    // reports true; matching ids report false.
                    if (data != null && data.IndexesOfUserCards.Count > 0 &&
                        data.LastActivityId != FlipchartGameEntity.GetGetLastActivityId(gameId))
                    {
                        // The new status carries DataId 0 and its default empty arrays, replacing
                        // the room's card layout.
                        CommunicationSystem.SendSessionRoom(new FlipchartRealtimeCardsStatusData
                        {
                            DataId = 0,
                            RoomId = roomId
                        }, true);
                        
                        onComplete?.Invoke(true);
                    }
                    else
                    {
                        onComplete?.Invoke(false);
                    }
                });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                onComplete?.Invoke(false);
            }
        }

        private static int GetDataId(int roleId)
        {
            // Offsets the role id into its own id range, so role 12 maps to data id 1012.
            return 1000 + roleId;
        }
    }
}
