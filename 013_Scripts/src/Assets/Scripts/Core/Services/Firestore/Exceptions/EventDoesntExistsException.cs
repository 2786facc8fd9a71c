/*
 * Exception whose message embeds the event id, e.g. "Event with id 5 doesn't exist."
 */
using System;

namespace CyveVik.Core.Services.Firestore.Exceptions
{
    public class EventDoesntExistException : Exception
    {
        public EventDoesntExistException(int eventId)
            : base(string.Format("Event with id {0} doesn't exist.", eventId))
        {
        }
    }
}
