/*
 * Async operations on events as a whole. It reads one event, all events or those available to the
 * user, creates or updates an event and issues a new unique event id. It also updates per-user
 * event data and lists exposed private current events.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CyveVik.Core.Services.Server.Model.Data;

namespace CyveVik.Core.Services.Server.Database
{
    public interface IDatabaseEventsDataService
    {
        Task UpdateUsersEventsDataAsync(int eventId, IReadOnlyList<UserEventsDataByDocId> data);
        Task CreateOrUpdateEventDataAsync(GlobalEventData data);
        Task<GlobalEventData> RequestEventByIdAsync(int eventId);
        Task<IReadOnlyList<GlobalEventData>> GetAllEvents();
        Task<IReadOnlyList<GlobalEventData>> GetAllAvailableForUserEvent();
        Task<int> GetNewUniqueEventId();
        Task<IReadOnlyList<ExposedEventData>> GetExposedPrivateActualEventsModelsAsync();
    }
}
