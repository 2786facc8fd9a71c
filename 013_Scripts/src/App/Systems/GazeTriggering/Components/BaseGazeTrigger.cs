/*
 * Base for objects the gaze cursor can select. It supplies the cursor texture, view kind, size and
 * offset from inspector fields, and holds extra conditions that must all pass before it can be
 * selected. When the selecting system calls Process, it dispatches a trigger action to
 * GazeTriggerModel on a gaze click or the E key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CyveVik.App.Model.GazeTrigger;
using CyveVik.App.Model.GazeTrigger.Enumerations;
using CyveVik.App.Model.GazeTrigger.Interfaces;

namespace CyveVik.App.Systems.GazeTriggering.Components
{
    public abstract class BaseGazeTrigger : MonoBehaviour, IGazeTrigger
    {
        [SerializeField] private Texture2D _textureCursor;
        [SerializeField] private GazeTriggerViewKind _gazeTriggerViewKind;
        [SerializeField] private float _viewSize = 1;
        [SerializeField] private float _viewOffset = 1;

        private readonly List<Func<bool>> _conditions = new List<Func<bool>>();

        public virtual Texture2D CursorTexture => _textureCursor;
        public virtual GazeTriggerViewKind ViewKind => _gazeTriggerViewKind;
        public virtual float ViewSize => _viewSize;
        public virtual float ViewOffset => _viewOffset;
        public virtual bool IsNonRay => false;
        /// <summary>
        /// The IGazeTrigger members are implemented explicitly, so subclasses reach them through
        /// this cast.
        /// </summary>
        protected IGazeTrigger ThisAsTrigger => this;

        void IGazeTrigger.AddCondition(Func<bool> condition)
        {
            _conditions.Add(condition);
        }
        
        bool IGazeTrigger.AreConditionsRespected()
        {
            // Every added condition must return true; an empty list always passes.
            return _conditions.Count == 0 || _conditions.TrueForAll(c => c());
        }

        void IGazeTrigger.Process(bool wasClick)
        {
            HandleActions(wasClick);
        }

        private void HandleActions(bool wasClick)
        {
            // GetKeyDown is true only in the frame E goes down, so holding the key dispatches
            // once.
            if (wasClick || Input.GetKeyDown(KeyCode.E))
            {
                GazeTriggerModel.DispatchWantTriggerAction(this);
            }
        }
    }
}
