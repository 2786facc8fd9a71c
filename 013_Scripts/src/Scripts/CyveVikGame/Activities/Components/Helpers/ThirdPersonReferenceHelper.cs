/*
 * Overrides the local character's third-person reference with a configured pose while enabled. The
 * default is restored when the component is disabled.
 */
using UnityEngine;
using CyveVik.App.Modules.Character;

namespace CyveVik.Activities.Components.Helpers
{
    public class ThirdPersonReferenceHelper : MonoBehaviour
    {
        #region Fields

        [SerializeField] private Pose _poseToOverride;

        #endregion

        

        #region MonoBehaviour

        private void OnEnable()
        {
            ApplyOverride();
        }

        private void Start()
        {
            // Repeated in Start: if GetMyLocalCharacter returned null during the first OnEnable,
            // the null-conditional call skipped the override, and this tries again.
            ApplyOverride();
        }

        private void OnDisable()
        {
            CharacterModule.GetMyLocalCharacter()?.RestoreDefaultThirdPersonReference();
        }

        #endregion



        #region Main logic

        private void ApplyOverride()
        {
            CharacterModule.GetMyLocalCharacter()?.OverrideThirdPersonReference(_poseToOverride);
        }

        #endregion
    }
}
