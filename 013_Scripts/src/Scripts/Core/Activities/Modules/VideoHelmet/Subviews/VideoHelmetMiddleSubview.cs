/*
 * Overlay for helmet video. While the character exists, each frame slides the video rect between
 * two anchors as the camera turns, and closes the subview once the character moves out of range of
 * the helmet stored in VideoHelmetModel. Vertical placement follows camera pitch directly.
 * Horizontal placement accumulates yaw changes from frame to frame, so OnEnable records the
 * starting yaw and centres the video.
 */
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Activities.Modules.VideoHelmet.Model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.DebugLib.Model.Enumerations;
using PrinoNo.DebugLib;

namespace CyveVik.Activities.Modules.VideoHelmet.Subviews
{
    public class VideoHelmetMiddleSubview: BaseMiddleSubview
    {
        #region Constants

        private const string UmpAndroidLogMessage = "It's impossible to use UMP on Non-Win";
        #endregion

        #region Inspector

        [Header("Support")]
        [SerializeField] private float _maxSpinX = 75;
        [SerializeField] private float _spinStepY = 120;
        [SerializeField] private float _maxDistance = 8.0f;
        [SerializeField] private float _helmetViewDuration = 3;
        [SerializeField] private float _helmetViewMaxScale = 3;

        [Space]
        [SerializeField] private RawImage _rawImage = default;

        [Space]
        [SerializeField] private GameObject _gameObjectProgress = default;
        [SerializeField] private Transform _transformVideo = default;
        [SerializeField] private Transform _transformAnchorBottomLeft = default;
        [SerializeField] private Transform _transformAnchorTopRight = default;
        [SerializeField] private Transform _transformHelmetView = default;

        #endregion

        #region Fields

        private float _lastCameraEulerY;
        private float _videoNormalizedX;
        #endregion

        #region State

        protected override void OnEnable()
        {
            base.OnEnable();

            _gameObjectProgress.SetActive(true);

            Debugger.Log(UmpAndroidLogMessage, DebugLevel.Verbose);

            // Recording yaw here makes the first frame's yaw change zero, so the video starts
            // centred.
            _lastCameraEulerY = CamerasModel.MainCameraTransform.eulerAngles.y;
            _videoNormalizedX = 0.5f;

            _transformHelmetView.localScale = Vector3.one;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Debugger.Log(UmpAndroidLogMessage, DebugLevel.Verbose);

            _transformHelmetView.DOKill();
        }

        protected override void Update()
        {
            base.Update();

            // Skipped while no character transform exists, which also keeps the distance check
            // from reading it.
            if (NavigationSystem.TransformCharacter)
            {
                UpdateVideoPosition();
                HideIfNeedByMaxDistance();
            }
        }
        #endregion

        #region Service methods

        private void UpdateVideoPosition()
        {
            var cameraAngles = CamerasModel.MainCameraTransform.eulerAngles;
            // Pitch is brought into -180..180 so angles on either side of level have opposite
            // signs.
            var currentCameraAngleX = MathUtil.ClampEulerAngle180(cameraAngles.x);

            // Pitch from -75 to 75 degrees maps to 0..1 between the bottom and top anchors; beyond
            // that the video stays at the edge.
            var samplerFactorY = Mathf.InverseLerp(-_maxSpinX, _maxSpinX, currentCameraAngleX);
            var anchorBottomLeft = _transformAnchorBottomLeft.position;
            var anchorTopRight = _transformAnchorTopRight.position;

            // DeltaAngle gives the shortest signed turn, so crossing 0/360 yields a small step,
            // not a jump of nearly 360.
            var diffY = Mathf.DeltaAngle(_lastCameraEulerY, cameraAngles.y);
            var videoY = Mathf.Lerp(anchorBottomLeft.y, anchorTopRight.y, samplerFactorY);

            // Each 120 degrees of yaw sweeps the whole width, and a positive change moves toward
            // the bottom-left anchor: 30 degrees from centre gives 0.5 - 0.25 = 0.25. Clamping
            // stops it at the anchors.
            _videoNormalizedX = Mathf.Clamp01(_videoNormalizedX - diffY / _spinStepY);
            _lastCameraEulerY = cameraAngles.y;

            var videoX = Mathf.Lerp(anchorBottomLeft.x, anchorTopRight.x, _videoNormalizedX);

            // Only x and y come from the anchors; the video keeps its own z.
            _transformVideo.position = new Vector3(videoX, videoY, _transformVideo.position.z);
        }

        private void HideIfNeedByMaxDistance()
        {
            var myPosition = NavigationSystem.TransformCharacter.position;
            // Requires a helmet stored by HandleWantPlay before this subview updates.
            var helmetPosition = VideoHelmetModel.TransformCurrentHelmet.position;
            // Comparing squared distances avoids a square root: the default 8 compares against 64.
            var maxSqrDistance = _maxDistance * _maxDistance;
            if ((myPosition - helmetPosition).sqrMagnitude > maxSqrDistance)
            {
                Hide();
            }
        }

        #endregion
    }
}
