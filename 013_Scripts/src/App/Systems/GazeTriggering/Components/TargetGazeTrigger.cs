/*
 * Target trigger with an added view-angle condition: it passes only while both the character and
 * the main camera lie within set horizontal angles of the target's forward direction.
 */
using UnityEngine;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Systems.Navigation;

namespace CyveVik.App.Systems.GazeTriggering.Components
{
    public class TargetGazeTrigger : BaseGazeTrigger
    {
        [SerializeField] private Transform _transformTarget;
        [SerializeField] private float _maxAngleToCharacter = 180;
        [SerializeField] private float _maxAngleToCamera = 180;

        protected virtual void Awake()
        {
            // Runs once per instance, so the angle check is added to the condition list only once.
            ThisAsTrigger.AddCondition(HasSuitableViewAngles);
        }

        private bool HasSuitableViewAngles()
        {
            if (NavigationSystem.TransformCharacter == null)
            {
                // With no tracked character the trigger can never be selected.
                return false;
            }
            
            Vector3 targetPosition = _transformTarget.position;
            Vector3 characterDir = NavigationSystem.TransformCharacter.position - targetPosition;
            Vector3 cameraDir = CamerasModel.MainCameraTransform.position - targetPosition;
            Vector3 characterDirFlat = new Vector3(characterDir.x, 0, characterDir.z);
            Vector3 cameraDirFlat = new Vector3(cameraDir.x, 0, cameraDir.z);
            Vector3 targetForward = _transformTarget.forward;
            // The directions are flattened to the ground plane and Vector3.Angle returns 0 to 180,
            // so the default limit of 180 accepts any position, while 90 accepts only the half in
            // front of the target.
            float angleCharacter = Vector3.Angle(characterDirFlat, targetForward);
            float angleCamera = Vector3.Angle(cameraDirFlat, targetForward);
            
            return angleCharacter <= _maxAngleToCharacter && angleCamera <= _maxAngleToCamera;
        }
    }
}
