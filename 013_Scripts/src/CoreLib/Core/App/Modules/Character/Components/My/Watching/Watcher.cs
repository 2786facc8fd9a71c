/*
 * Drives the main camera once per frame from a chosen reference transform. In LateUpdate it
 * applies zoom input to the field of view, copies the reference pose onto the main camera, adds
 * the drone offset and third-person adjustments, then signals CamerasModel that the pose changed.
 * The reference is picked by SetThirdPersonPovEnabled and by eye-mode changes, which arrive
 * through the EyeModel.OnModeChanged subscription held between OnEnable and OnDisable.
 * SetThirdPersonPovEnabled must run before the first LateUpdate so that a reference exists.
 */
using UnityEngine;

using PrinoNo.CoreLib.Utils.UnityBased;

using CyveVik.App.Constants;
using CyveVik.App.Model.Eye;
using CyveVik.App.Model.Eye.Enumerations;
using CyveVik.App.Model.InputControl;
using CyveVik.App.Modules.Input;
using CyveVik.Core.Model.Cameras;

using PoseUtil = PrinoNo.CoreLib.Utils.UnityBased.PoseUtil;
using MathUtil = PrinoNo.CoreLib.Utils.UnityBased.MathUtil;

namespace CyveVik.App.Modules.Character.Components.My.Watching
{
    using Input = UnityEngine.Input;

    public class Watcher : MonoBehaviour
    {
        /// <summary>
        /// Used both as how far ahead of the reference the wall cast starts and as the cast length.
        /// </summary>
        private const float CollideOffset = 2f;
        /// <summary>
        /// Drone speeds are in units per second, with the boosted speed used while
        /// InputModule.IsSpeedBoost is true.
        /// </summary>
        private const float DroneSpeed = 6f;
        private const float DroneBoostedSpeed = 20f;
        /// <summary>
        /// Head angles at which the eye-mode offset reaches the full EyeModel.MaxEyeOffset along
        /// each axis.
        /// </summary>
        private const float MaxSpinX = 75f;
        private const float MaxSpinY = 178f;

        [SerializeField] private Camera   _cameraSelfie;
        [SerializeField] private Transform _transformFirstPersonReference;
        [SerializeField] private Transform _transformThirdPersonReference;
        [SerializeField] private Transform _transformHeadSpinX;
        [SerializeField] private Transform _transformHeadSpinY;
        [SerializeField] private float     _maxFieldOfView;
        [SerializeField] private float     _maxFieldOfViewSelfie;
        [SerializeField] private float     _minFieldOfView;
        [SerializeField] private float     _fieldOfViewByZoomFactor = 30.0f;

        private Transform _transformCurrentReference;

        private bool _currentIsThirdPersonPov;

        private Vector3 _droneOffset;

        private Pose _thirdPersonPose;
        private bool _wasThirdPersonSaved;

        public void SetThirdPersonPovEnabled(bool isThirdPersonPov)
        {
            _currentIsThirdPersonPov = isThirdPersonPov;
            _transformCurrentReference = isThirdPersonPov ? _transformThirdPersonReference : _transformFirstPersonReference;
        }

        /// <summary>
        /// The pose is saved only before the first override, so repeated overrides keep the
        /// original pose for restoring.
        /// </summary>
        public void OverrideThirdPersonReference(Pose localPose)
        {
            if (_wasThirdPersonSaved == false)
            {
                _thirdPersonPose = _transformThirdPersonReference.GetLocalPose();
                _wasThirdPersonSaved = true;
            }

            _transformThirdPersonReference.SetLocalPose(localPose);
        }

        /// <summary>
        /// The saved flag stays set, so later overrides never replace the stored original pose.
        /// </summary>
        public void RestoreDefaultThirdPersonReference()
        {
            if (_wasThirdPersonSaved == true)
                _transformThirdPersonReference.SetLocalPose(_thirdPersonPose);
        }

        private void Start()
        {
            InitCamera();
        }

        private void OnEnable()
        {
            EyeModel.OnModeChanged += EyeModeChangedHandler;
        }

        private void LateUpdate()
        {
            UpdateCameraFieldOfView();
            UpdateCameraPose();

            UpdateDroneOffsetIfNeed();
        }

        private void OnDisable()
        {
            // ResetMode runs while the handler is still subscribed, so any mode-change event it
            // raises still reaches this component.
            EyeModel.ResetMode();
            EyeModel.OnModeChanged -= EyeModeChangedHandler;
        }

        private void InitCamera()
        {
            var mainCamera = CamerasModel.MainCamera;
            mainCamera.fieldOfView = _maxFieldOfView;
        }

        private void EyeModeChangedHandler()
        {
            switch (EyeModel.CurrentMode)
            {
                case EyeMode.None:
                    // Leaving eye or drone mode re-applies the first- or third-person reference
                    // from the stored flag.
                    SetThirdPersonPovEnabled(_currentIsThirdPersonPov);
                    break;

                case EyeMode.Eye:
                    _transformCurrentReference = EyeModel.CurrentCameraReference;
                    break;

                case EyeMode.Drone:
                    // The drone starts one unit ahead of the head, because a transform's forward
                    // vector has unit length.
                    _droneOffset = _transformHeadSpinX.forward;
                    break;

                default:
                    // Any mode without a case here throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void UpdateCameraFieldOfView()
        {
            // Zoom is ignored outside HUD or middle UI mode.
            if (InputControlModel.IsHudOrMiddleUiMode == false)
                return;
            
            // Zooming in lowers the field of view; for example, DeltaZoom 0.5 with the default
            // factor 30 changes it by -15 degrees before clamping.
            var addingFoV     = -InputModule.DeltaZoom * _fieldOfViewByZoomFactor;

            // While the selfie camera is active, zoom goes to it with its own upper limit, and the
            // main camera is left unchanged.
            var shouldBeUsedSelfieCamera = _cameraSelfie.isActiveAndEnabled;
            var targetCamera    = shouldBeUsedSelfieCamera ? _cameraSelfie : CamerasModel.MainCamera;
            var targetMaxFoV    = shouldBeUsedSelfieCamera ? _maxFieldOfViewSelfie : _maxFieldOfView;
            targetCamera.fieldOfView = Mathf.Clamp(targetCamera .fieldOfView + addingFoV, _minFieldOfView, targetMaxFoV);
        }

        private void UpdateCameraPose()
        {
            PreparePose();

            if (_currentIsThirdPersonPov)
                UpdatePoseForThirdPerson();

            CamerasModel.DispatchPoseUpdated();
        }

        private void PreparePose()
        {
            // Each frame starts from the reference pose, so offsets below never build up across
            // frames.
            PoseUtil.CopyPose(CamerasModel.MainCameraTransform, _transformCurrentReference);
            
            // если дрон, то смещаем постоянно на расстоянии droneOffset
            var isDroneMode = EyeModel.CurrentMode == EyeMode.Drone;

            if (isDroneMode == false)
                return;
            
            CamerasModel.MainCameraTransform.position += _droneOffset;
        }

        private void UpdatePoseForThirdPerson()
        {
            var angleX = MathUtil.ClampEulerAngle180(_transformHeadSpinX.localEulerAngles.x);
            var angleY = MathUtil.ClampEulerAngle180(_transformHeadSpinY.localEulerAngles.y);

            // The reference's own pitch is added to the head pitch in the final rotation.
            var initialAngleX          = MathUtil.ClampEulerAngle180(_transformCurrentReference.localEulerAngles.x);

            var isNoneMode = EyeModel.CurrentMode == EyeMode.None;
            if (isNoneMode  == true)
            {
                // In None mode the position is set here, and the rotation below still runs because
                // this branch does not return.
                CamerasModel.MainCameraTransform.position = CalculateThirdViewPosition();
            }
            
            var isEyeMode = EyeModel.CurrentMode == EyeMode.Eye;
            if (isEyeMode  == true)
            {
                var horizontalOffset = CamerasModel.MainCameraTransform.right * EyeModel.MaxEyeOffset.x;
                var verticalOffset   = CamerasModel.MainCameraTransform.up * EyeModel.MaxEyeOffset.y;
                // The offset scales linearly with head angle; for example, angleX 37.5 (half of
                // 75) adds half the vertical offset, and angleY 89 (half of 178) subtracts half
                // the horizontal offset.
                var offset           = ((angleX / MaxSpinX) * verticalOffset) - ((angleY / MaxSpinY) * horizontalOffset);

                CamerasModel.MainCameraTransform.position += offset;

                // Eye mode keeps the copied reference rotation and skips the head rotation.
                return;
            }

            CamerasModel.MainCameraTransform.Rotate( angleX + initialAngleX, angleY, 0);
        }

        private Vector3 CalculateThirdViewPosition()
        {
            var focusPosition = _transformCurrentReference.position;

            var direction = _transformCurrentReference.forward;

            // With the reference at the origin facing +Z, the cast starts at (0,0,2) and runs back
            // toward the origin. A wall hit in between places the camera at the hit point;
            // otherwise the camera stays at the reference.
            var castAreaBegin  = focusPosition + (direction * CollideOffset);
            const float distance = CollideOffset;
            var castDirection  = -direction;

            // Only colliders on the wall layer can move the camera.
            if (Physics.Raycast(castAreaBegin, castDirection, out var hit, distance, (int)Layers.OnlyWall))
                return hit.point;

            return focusPosition;
        }

        private void UpdateDroneOffsetIfNeed()
        {
            var isDrone = EyeModel.CurrentMode == EyeMode.Drone;

            if (isDrone == false)
                return;

            UpdateDroneOffset();
        }

        /// <summary>
        /// Keys move the offset along the head's axes: U/J forward and back, K/H right and left,
        /// I/Y up and down. At 60 fps and speed 6, each key moves about 0.1 units per frame.
        /// Opposite keys cancel each other.
        /// </summary>
        private void UpdateDroneOffset()
        {
            var speed = InputModule.IsSpeedBoost == true ? DroneBoostedSpeed : DroneSpeed;

            var deltaTime = Time.deltaTime;

            var magnitude = deltaTime * speed;

            if (Input.GetKey(KeyCode.U))
                _droneOffset += magnitude * _transformHeadSpinX.forward;

            if (Input.GetKey(KeyCode.J))
                _droneOffset -= magnitude * _transformHeadSpinX.forward;

            if (Input.GetKey(KeyCode.K))
                _droneOffset += magnitude * _transformHeadSpinX.right;

            if (Input.GetKey(KeyCode.H))
                _droneOffset -= magnitude * _transformHeadSpinX.right;

            if (Input.GetKey(KeyCode.I))
                _droneOffset += magnitude * _transformHeadSpinX.up;

            if (Input.GetKey(KeyCode.Y))
                _droneOffset -= magnitude * _transformHeadSpinX.up;
        }
    }
}
