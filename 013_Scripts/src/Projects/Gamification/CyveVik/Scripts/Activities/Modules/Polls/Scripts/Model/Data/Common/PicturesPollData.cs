/*
 * Inspector-serialized single picture question for PicturesPollPopupSubview. Each PictureAnswer
 * pairs a sprite to show with the result text revealed when that picture is picked.
 */
using UnityEngine;

namespace CyveVik.Activities.Modules.Polls.Model.Data.Common
{
    [System.Serializable]
    public class PicturesPollData
    {
        [SerializeField] public string _question = string.Empty;
        [SerializeField] public System.Collections.Generic.List<PictureAnswer> _pictureAnswers = new System.Collections.Generic.List<PictureAnswer>();
    
        [System.Serializable]
        public class PictureAnswer
        {
            [SerializeField] public Sprite _sprite;
            [SerializeField] public string _result;
        }
    }
}
