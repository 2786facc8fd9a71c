/*
 * Shows one game's visual score from GamesScoresModel in a TextMeshPro label. It refreshes on
 * enable and whenever the score of that game changes.
 */
using UnityEngine;
using TMPro;
using CyveVik.Gamification.Model;
using CyveVik.Gamification.Model.EnumAttributes;

namespace CyveVik.Gamification.Components.Misc
{
    public class GameScoreVisualizer : MonoBehaviour
    {
        [GameEnum]
        [SerializeField]
        private int _gameId;
        [SerializeField]
        private TextMeshProUGUI _textScore;

        private void OnEnable()
        {
            // Filling the label before subscribing shows the current score at once, since changes
            // made while disabled raised no event here.
            UpdateView();
            GamesScoresModel.OnGameScoreChanged += GameScoreChangedHandler;
        }

        private void OnDisable()
        {
            GamesScoresModel.OnGameScoreChanged -= GameScoreChangedHandler;
        }

        private void GameScoreChangedHandler(int gameId, int score)
        {
            // Score events arrive for all games, so only this game's id updates the label.
            if (_gameId == gameId) UpdateView();
        }

        private void UpdateView()
        {
            _textScore.text = GamesScoresModel.GetVisualScore(_gameId).ToString();
        }
    }
}
