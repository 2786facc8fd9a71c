/*
 * Fires character reactions, meaning features and dances, from buttons or number keys, and jumps
 * the reactions strip to either end. Awake hooks each button to a handler that gets the button's
 * position in its list. Update acts only in HUD or middle UI mode, where R flips the reactions
 * toggle. In that mode the numeric keys map to the features first and then continue into the
 * dances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Constants;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Model.Enumerations;
using CyveVik.App.Screens.Common;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Reactions
{
    public class ReactionsHudSubview : BaseHudSubview
    {
        [SerializeField] private List<Button> _buttonsFeatures;
        [SerializeField] private List<Button> _buttonsDances;
        [SerializeField] private Toggle _toggleReactions;
        [SerializeField] private Button _buttonNext;
        [SerializeField] private Button _buttonPrev;
        [SerializeField] private ScrollRect _scrollRect;
        
        /// <summary>
        /// Built once in InitActions and reused by Update on each key scan.
        /// </summary>
        private Action<int> _actionActivateFeature;
        private Action<int> _actionActivateDance;
        
        
        //================================ INIT ================================//
        
        
        protected override void Awake()
        {
            base.Awake();
            InitActions();
            InitToggle();
            InitHandlers(_buttonsFeatures, ActivateFeature);
            InitHandlers(_buttonsDances, ActivateDance);
            InitNextPrevHandlers();
        }

        protected override void Update()
        {
            base.Update();
            if (InputControlModel.IsHudOrMiddleUiMode)
            {
                ProcessToggleKey();
                // Dances use the numeric keys that follow the features. For example, with 4
                // features and 3 dances, keys 0 to 3 fire features 0 to 3 and keys 4 to 6 fire
                // dances 0 to 2. NumericKeys must hold at least as many keys as both lists
                // together.
                ProcessKeys(0, _buttonsFeatures.Count, _actionActivateFeature);
                ProcessKeys(_buttonsFeatures.Count, _buttonsDances.Count, _actionActivateDance);
            }
        }
        
        private void InitActions()
        {
            _actionActivateFeature = ActivateFeature;
            _actionActivateDance = ActivateDance;
        }

        private void InitToggle()
        {
            _toggleReactions.isOn = false;
        }

        private void InitNextPrevHandlers()
        {
            _buttonNext.onClick.AddListener(NextHandler);
            _buttonPrev.onClick.AddListener(PrevHandler);
        }

        private void NextHandler()
        {
            // Sets the position to (-0.2, 0), past the left end of the horizontal range; the
            // vertical part also becomes 0.
            _scrollRect.normalizedPosition = Vector2.right * -0.2f;
        }

        private void PrevHandler()
        {
            // Sets the position to (1.2, 0), past the right end of the horizontal range.
            _scrollRect.normalizedPosition = Vector2.right * 1.2f;
        }

        private void ProcessToggleKey()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                _toggleReactions.isOn = !_toggleReactions.isOn;
            }
        }

        private static void ProcessKeys(int start, int num, Action<int> handler)
        {
            for (int i = 0; i < num; i++)
            {
                if (Input.GetKeyDown(KeyCodes.NumericKeys[start + i]))
                {
                    // The handler gets the index within its own group, not the key's index.
                    handler.Invoke(i);
                }
            }
        }

        private static void InitHandlers(IReadOnlyList<Button> buttons, Action<int> handler)
        {
            for (var i = 0; i < buttons.Count; i++)
            {
                // Each lambda needs its own copy of the index; the for-loop variable is shared, so
                // capturing i would give every button the final count.
                var index = i;
                buttons[i].onClick.AddListener(() => handler(index));
            }
        }
        
        //================================ HANDLERS ================================//

        private static void ActivateFeature(int index)
        {
            // The index is cast straight to FeatureKind, so the order of _buttonsFeatures must
            // match the enum values.
            CharacterModule.ActivateFeature((FeatureKind) index);
        }

        private static void ActivateDance(int index)
        {
            // Does nothing when there is no local character.
            CharacterModule.GetMyLocalCharacter()?.ActivateDance(index);
        }
    }
}
