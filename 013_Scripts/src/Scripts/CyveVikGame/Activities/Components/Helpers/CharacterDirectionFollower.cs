/*
 * Turns a target transform to follow the forward direction of the local character entity found
 * among its parents. It registers with the player loop while enabled and applies the direction in
 * late update, after ordinary updates have run.
 */
using UnityEngine;
using CyveVik.App.Modules.Character.Entities;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Activities.Components.Helpers
{
    public class CharacterDirectionFollower : MonoBehaviour, ILateUpdateLooped
    {
        #region Fields

        [SerializeField] private Transform _transformTarget;
        [SerializeField] private bool _useReverse = true;
        [SerializeField] private float _multiplierY;

        private BaseLocalCharacterEntity _characterEntity;

        #endregion



        #region ILateUpdateLooped

        void ILateUpdateLooped.ProcessLateUpdate()
        {
            // The reverse flag and Y multiplier are passed unchanged to SetDirection along with
            // the character's forward vector.
            _transformTarget.SetDirection(_characterEntity.Forward, _useReverse, _multiplierY);
        }

        #endregion



        #region MonoBehaviour

        private void Awake()
        {
            // Falls back to this object's own transform when no target is set.
            _transformTarget = _transformTarget == null ? transform : _transformTarget;
        }

        private void OnEnable()
        {
            // The lookup is repeated on every enable, so moving the object under another character
            // takes effect once it is re-enabled.
            _characterEntity = GetComponentInParent<BaseLocalCharacterEntity>();

            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);
        }

        #endregion
    }
}
