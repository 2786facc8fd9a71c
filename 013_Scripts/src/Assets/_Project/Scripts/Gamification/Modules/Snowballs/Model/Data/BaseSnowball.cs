/*
 * Holds the scene references shared by snowball types: the ball's transform, its object and its
 * hit effect. Hide turns off both the ball and the effect.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.Snowballs.Model.Data
{
    [System.Serializable]
    public abstract class BaseSnowball
    {
        [SerializeField]
        protected Transform _transform;

        [SerializeField]
        protected GameObject _gameObject;

        [SerializeField]
        protected GameObject _gameObjectHitEffect;

        public void Hide()
        {
            _gameObject.ChangeStateIfNeed(false);
            _gameObjectHitEffect.ChangeStateIfNeed(false);
        }
    }
}
