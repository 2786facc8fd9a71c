/*
 * Pairs a document id with a user's per-event data.
 */
namespace CyveVik.Core.Services.Server.Model.Data
{
    public class UserEventsDataByDocId
    {
        public string DocId { get; set; }
        public UserEventData[] Events { get; set; }
    }
}
