/*
 * A message performer whose single format argument is the given game's current visual score, read
 * when the message is shown.
 */
using UnityEngine;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.EnumAttributes;

namespace CyveVik.Gamification.Components.Performers
{
    public class ScoreMessagePerformer : MessagePerformer
    {
        [GameEnum]
        [SerializeField]
        private int _gameId;

        protected override object[] GetObjectsForFormat()
        {
            var score = GamesScoresModel.GetVisualScore(_gameId);
            return new object[] {score};
        }
    }
}
