using UnityEngine;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Modules.Character.Model.Enumerations;

namespace CyveVik.App.Modules.Character.Components.Common.Features
{
    /// <summary>
    /// A feature of a character (shown while its object is active), named by its kind
    /// </summary>
    public abstract class BaseFeatureHolder : MonoBehaviour
    {
        [SerializeField] private FeatureKind _holderTarget;

        protected bool _isMine;

        public FeatureKind HolderTarget => _holderTarget;

        protected virtual void Awake()
        {
            _isMine = GetComponentInParent<MyLocalCharacterEntity>() != null;
        }
    }
}
