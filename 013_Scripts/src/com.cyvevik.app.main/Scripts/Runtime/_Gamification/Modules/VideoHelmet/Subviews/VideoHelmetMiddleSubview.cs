using DG.Tweening;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using CyveVik.App.Screens.Common;
using CyveVik.Core.Model.Models.Cameras;
using CyveVik.Core.Systems.Navigation;
using CyveVik.Gamification.Modules.VideoHelmet.Model;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace CyveVik.Gamification.Modules.VideoHelmet.Subviews
{
    public class VideoHelmetMiddleSubview : BaseMiddleSubview
    {
        private const string UmpAndroidLogMessage = "It's impossible to use UMP on Non-Win";
        
        [SerializeField] private UniversalMediaPlayer _umpPlayer;
        [SerializeField] private RawImage _rawImage;
        [SerializeField] private GameObject _gameObjectProgress;
        [SerializeField] private Transform _transformVideo;
        [SerializeField] private Transform _transformAnchorBottomLeft;
        [SerializeField] private Transform _transformAnchorTopRight;
        [SerializeField] private Transform _transformHelmetView;
        
        [SerializeField] private float _maxSpinX = 75;
        [SerializeField] private float _spinStepY = 120;
        [SerializeField] private float _maxDistance = 8;
        [SerializeField] private float _helmetViewDuration = 3;
        [SerializeField] private float _helmetViewMaxScale = 3;

        private float _lastCameraEulerY;
        private float _videoNormalizedX;

        protected override void OnEnable()
        {
            base.OnEnable();
            _gameObjectProgress.SetActive(true);
            _umpPlayer.AddImageReadyEvent(ImageReadyHandler);
            _umpPlayer.Path = VideoHelmetModel.CurrentVideoUrl;
            _umpPlayer.Play();
            _lastCameraEulerY = CamerasModel.MainCameraTransform.eulerAngles.y;
            _videoNormalizedX = .5f;
            _transformHelmetView.localScale = Vector3.one;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _umpPlayer.RemoveImageReadyEvent(ImageReadyHandler);
            _umpPlayer.Stop();
            _transformHelmetView.DOKill();
        }

        protected override void Update()
        {
            base.Update();
            
            if (!NavigationSystem.TransformCharacter)
                return;
            
            UpdateVideoPosition();
            HideIfNeedByMaxDistance();
        }

        private void ImageReadyHandler(Texture2D texture)
        {
            _gameObjectProgress.SetActive(false);
            _transformHelmetView.DOScale(_helmetViewMaxScale, _helmetViewDuration);
            _rawImage.texture = texture;
        }
        
        private void UpdateVideoPosition()
        {
            Vector3 eulerAngles = CamerasModel.MainCameraTransform.eulerAngles;
            
            float clampedEulerAngleX = MathUtil.ClampEulerAngle180(eulerAngles.x);
            float normalizedSpinX = Mathf.InverseLerp(-_maxSpinX, _maxSpinX, clampedEulerAngleX);

            Vector3 anchorMin = _transformAnchorBottomLeft.position;
            Vector3 anchorMax = _transformAnchorTopRight.position;
            float deltaEulerAngleY = Mathf.DeltaAngle(_lastCameraEulerY, eulerAngles.y);
            float videoY = Mathf.Lerp(anchorMin.y, anchorMax.y, normalizedSpinX);
            _videoNormalizedX = Mathf.Clamp01(_videoNormalizedX - deltaEulerAngleY / _spinStepY);
            _lastCameraEulerY = eulerAngles.y;
            float viewX = Mathf.Lerp(anchorMin.x, anchorMax.x, _videoNormalizedX);
            _transformVideo.position = new Vector3(viewX, videoY, _transformVideo.position.z);
        }

        private void HideIfNeedByMaxDistance()
        {
            Vector3 characterPosition = NavigationSystem.TransformCharacter.position;
            Vector3 helmetPosition = VideoHelmetModel.TransformCurrentHelmet.position;
            float maxDistanceSqr = _maxDistance * _maxDistance;
            if ((characterPosition - helmetPosition).sqrMagnitude > maxDistanceSqr)
                Hide();
        }
        
#if UNITY_ANDROID
        private void Start()
        {
            _gameObjectProgress.SetActive(false);
            Debug.LogError(UmpAndroidLogMessage);
        }
#endif
    }
}
