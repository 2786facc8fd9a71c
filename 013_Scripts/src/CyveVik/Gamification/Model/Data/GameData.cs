/*
 * Firestore-mapped record of one game, holding its id and server start time on top of
 * FirestoreBytesData.
 */
using Firebase.Firestore;
using CyveVik.Core.Model.Common.Data.Firestore;

namespace CyveVik.Gamification.Model.Data {
    [FirestoreData]
    public class GameData : FirestoreBytesData {
        [FirestoreProperty] public int GameId { get; set; }
        [FirestoreProperty] public double StartServerTime { get; set; }
    }
}
