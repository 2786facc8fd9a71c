/*
 * One tutorial page that registers with the tutorial model on Awake and unregisters on destroy. It
 * exposes its conditions, priority and whether it was ever shown. Show and Hide are reached only
 * through the page interface and switch a content object, and Show also sets WasShown. The content
 * starts hidden.
 */
using UnityEngine;
using CyveVik.App.Model.Tutorial;
using CyveVik.App.Model.Tutorial.Interfaces;
using PrinoNo.CoreLib.Components.Conditions;

namespace CyveVik.App.Screens.Game.Gameplay.Subviews.Tutorial
{
    [RequireComponent(typeof(ConditionsContainer))]
    public sealed class TutorialPageItem : MonoBehaviour, ITutorialPage
    {
        [SerializeField] private ConditionsContainer _conditionsContainer;
        [SerializeField] private GameObject _gameObjectContent;
        /// <summary>
        /// Default used when the Inspector leaves it unchanged.
        /// </summary>
        [SerializeField] private int _priority = 100;
        
        public ConditionsContainer Conditions { get; private set; }
        public int Priority { get; private set; }
        public bool WasShown { get; private set; }

        void ITutorialPage.Show()
        {
            _gameObjectContent.SetActive(true);
            WasShown = true;
        }


        void ITutorialPage.Hide()
        {
            _gameObjectContent.SetActive(false);
        }

        private void Awake()
        {
            _gameObjectContent.SetActive(false);
            // The properties are copied from the serialized fields here, so they are unset before
            // Awake runs.
            Conditions = _conditionsContainer;
            Priority = _priority;
            WasShown = false;
            TutorialModel.RegisterPage(this);
        }

        private void OnDestroy()
        {
            TutorialModel.UnregisterPage(this);
        }
    }
}
