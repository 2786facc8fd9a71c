/*
 * View for one leaderboard row. It sets the name and score texts and shows the own-row marker only
 * when isOwn is true, so a pooled item reused for another player loses the marker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.Core.Components.Common;

namespace CyveVik.Gamification.Modules.LeaderBoard.Components
{
    //--------------------------------------------------------------------------------------------------------------
    public class LeaderBoardItem : MonoBehaviour
    {
        //--------------------------------------------
        [SerializeField] private TextMeshProUGUI _textName = default, _textScore = default;
        [SerializeField] private GameObject _gameObjectIsOwnContainer = default;
        
        //--------------------------------------------
        public void Set(string playerName, int score, bool isOwn)
        {
            _textName.text = playerName;
            _textScore.text = score.ToString();
            _gameObjectIsOwnContainer.SetActive(isOwn);
        } 
    }
}
