/*
 * Shows a character's name badge only while badges are enabled in settings and the main camera is
 * within 10 units of it, checking once per late update through the player loop module. OnEnable
 * registers with that loop and OnDisable removes it, so the check runs only while this component
 * is enabled. When the badge turns on, BadgeUtil fills its name and info texts from the bound
 * character's user id.
 */
using TMPro;
using UnityEngine;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.App.Screens.Common.Utils;
using CyveVik.Core.Model.Cameras;
using CyveVik.Core.Model.Settings;
using CyveVik.Core.Modules.Loadings.Components;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;

namespace CyveVik.App.Modules.Character.Components.Other
{
    public class BadgePerformer : MonoBehaviour, ILateUpdateLooped
    {
        [SerializeField]
        private BaseLocalCharacterEntity _characterEntity = default;
        [SerializeField]
        private Transform _transformBadge = default;
        [SerializeField]
        private GameObject _gameObjectBadge = default;
        [SerializeField]
        private TextMeshProUGUI _textName = default;
        [SerializeField]
        private TextMeshProUGUI _textInfo = default;
        [SerializeField]
        private LoadingHelper _loadingHelper = default;

        void ILateUpdateLooped.ProcessLateUpdate()
        {
            bool isBadgeEnabled = _gameObjectBadge.activeSelf;

            if (SettingsModel.AreBadgesEnabled)
            {
                Vector3 distanceToMeVector = CamerasModel.MainCameraTransform.position
                    - _transformBadge.position;
                // Compares squared lengths, so no square root is needed. An offset of (6, 8, 0)
                // gives 36 + 64 = 100, which is not above 100, so the badge still shows at exactly
                // 10 units.
                bool isCloseToMe = distanceToMeVector.sqrMagnitude <= (10 * 10);

                if (isBadgeEnabled && !isCloseToMe)
                {
                    _gameObjectBadge.SetActive(false);
                }
                else if (!isBadgeEnabled & isCloseToMe)
                {
                    // The texts are refreshed only on the hidden-to-shown transition, not on every
                    // frame the badge stays visible.
                    _gameObjectBadge.SetActive(true);
                    BadgeUtil.Set(
                        _characterEntity.UserId,
                        _textName,
                        _textInfo,
                        false,
                        _loadingHelper
                    );
                }
            }
            else if (isBadgeEnabled)
            {
                _gameObjectBadge.SetActive(false);
            }
        }

        private void OnEnable()
        {
            // Overwrites any serialized badge transform with the badge object's own transform
            // before registering, so the first late update already measures from the badge.
            _transformBadge = _gameObjectBadge.transform;
            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);
        }
    }
}
