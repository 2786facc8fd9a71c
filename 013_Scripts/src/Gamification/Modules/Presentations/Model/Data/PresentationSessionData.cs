/*
 * Firestore-mapped room session state of a presentation: the owning game and activity, the current
 * slide index and the text shown on the slide. Reset returns all of these except GameId to their
 * defaults.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore.Stored.Room;

namespace CyveVik.Gamification.Modules.Presentations.Model.Data
{
    [FirestoreData]
    public class PresentationSessionData : SessionRoomData
    {
        [FirestoreProperty]
        public int GameId { get; set; }

        [FirestoreProperty]
        public long LastActivityId { get; set; }

        [FirestoreProperty]
        public int SlideIndex { get; set; }

        [FirestoreProperty]
        public string TextOnSlide { get; set; } = string.Empty;

        public void Reset()
        {
            LastActivityId = default;
            SlideIndex = default;
            TextOnSlide = string.Empty;
        }
    }
}
