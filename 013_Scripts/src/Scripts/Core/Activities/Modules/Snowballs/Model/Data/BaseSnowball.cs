/*
 * Shared base for the snowball entries used by the local entity and the network observer. It holds
 * serialized references to the ball's transform, its main object and its hit effect, and Hide
 * switches both objects off.
 */
using System;
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Modules.Snowballs.Model.Data
{
    [Serializable]
    public abstract class BaseSnowball
    {
        #region Protected fields

        [SerializeField] protected Transform _transform = default;
        [SerializeField] protected GameObject _gameObject = default;
        [SerializeField] protected GameObject _gameObjectHitEffect = default;
        #endregion

        #region Public methods

        public void Hide()
        {
            _gameObject.ChangeStateIfNeed(false);
            _gameObjectHitEffect.ChangeStateIfNeed(false);
        }
        #endregion
    }
}
