/*
 * Moves one bullet along a path computed from its strike data and the elapsed server time, not
 * from per-frame physics, so its position depends only on that data and the clock. Init must run
 * before the first update, because ProcessUpdate reads _data; OnEnable caches the transform and
 * registers with the player loop, and OnDisable unregisters. Each update moves the bullet from its
 * last position to the new one. Only on the sender's client, that segment is tested against
 * character capsules and then against the activity collision layer. A hit dispatches a splash
 * event through BulletsModel and marks the object for destruction, which also happens once flight
 * time exceeds MaxFlyDuration.
 */
using UnityEngine;
using CyveVik.Activities.Components;
using CyveVik.Activities.Modules.Skirmish.Model;
using CyveVik.Activities.Modules.Skirmish.Model.Data;
using CyveVik.App.Constants;
using CyveVik.App.Modules.Character;
using CyveVik.App.Modules.Character.Entities;
using CyveVik.Core.Model.Users;
using CyveVik.Core.Services.Server;
using CyveVik.Libs.SerializationLib.Data.Common;
using PrinoNo.AssFramework.App.Modules.PlayerLoop;
using PrinoNo.AssFramework.App.Modules.PlayerLoop.Model.Interfaces;

namespace CyveVik.Activities.Modules.Skirmish.Components.Performers
{
    public class BulletPerformer : BaseActivityComponent<PaintballSettingsData>, IUpdateLooped
    {
        private Transform _transform;
        /// <summary>
        /// Strike parameters set by Init and read on every update.
        /// </summary>
        private BulletStrikeVolatileData _data;
        /// <summary>
        /// True only on the client whose user fired, so hits are detected and dispatched only from
        /// the sender.
        /// </summary>
        private bool _isMine;
        /// <summary>
        /// Set by the hit handlers and acted on by DestroyIfNeed later in the same update.
        /// </summary>
        private bool _needDestroy;

        public void Init(BulletStrikeVolatileData data)
        {
            _data = data;
            _isMine = _data.SenderUserId == UsersModel.CurrentUserId;
        }

        void IUpdateLooped.ProcessUpdate()
        {
            var time = ServerService.GetDeltaFromServerTime(_data.StartServerTime);

            // Read before the transform is overwritten, so the tested segment covers exactly this
            // frame's movement; on the first update it starts from wherever the object was
            // spawned.
            var previousPosition = _transform.position;
            var position = CalculatePosition(time);
            var difference = position - previousPosition;
            var direction = difference.normalized;
            var distance = difference.magnitude;

            _transform.position = position;
            _transform.forward = direction;

            // Hit testing runs before the lifetime check, so a hit in the final frame is still
            // reported.
            HandlePositionIfMine(previousPosition, direction, distance);
            DestroyIfNeed(time);
        }

        private void OnEnable()
        {
            _transform = transform;
            PlayerLoopModule.Add(this);
        }

        private void OnDisable()
        {
            PlayerLoopModule.Remove(this);
        }

        /// <summary>
        /// Example with StartSpeed (0,0,20), FallDelay 0.5, FallMultiplier 0.5 and gravity
        /// (0,-9.81,0): at time 1, fallTime is 0.5, increment is (0,0,20) and fallIncrement is
        /// 0.5·0.5/2·0.5·(-9.81) ≈ -0.61 on y.
        /// </summary>
        private Vector3 CalculatePosition(float time)
        {
            // Clamping at zero keeps gravity off until FallDelay has passed; a negative value
            // would be squared into a positive term and pull the bullet down early.
            var fallTime = Mathf.Max(0, time - _data.FallDelay);
            var increment = time * (Vector3) _data.StartSpeed;
            var fallIncrement = fallTime * fallTime / 2 * _data.FallMultiplier * Physics.gravity;
            return (Vector3) _data.StartPosition + increment + fallIncrement;
        }

        private void HandlePositionIfMine(Vector3 origin, Vector3 direction, float distance)
        {
            if (_isMine)
            {
                HandlePosition(origin, direction, distance);
            }
        }

        private void HandlePosition(Vector3 origin, Vector3 direction, float distance)
        {
            const float capsuleHeight = 1.8f;
            const float capsuleRadius = 0.35f;
            // A character hit takes priority: the obstacle raycast runs only when no character
            // capsule is intersected.
            var otherCharacter = CharacterModule.GetIntersectedCharacterIfExist(origin, direction, distance, out var point, capsuleHeight, capsuleRadius);
            if (otherCharacter != null)
            {
                HandleOther(otherCharacter, point);
            }
            else
            {
                var mask = Layers.OnlyActivitiesCustom0;
                // The ray is limited to this frame's travel distance and to the masked layer, so
                // only obstacles crossed during this update count.
                if (Physics.Raycast(origin, direction, out var hit, distance, mask))
                {
                    HandleObstacle(hit);
                }
            }
        }

        private void HandleOther(BaseLocalCharacterEntity other, Vector3 point)
        {
            BulletsModel.DispatchWantSplashOtherPlayer(CreateOtherPlayerData(other, point));
            _needDestroy = true;
        }

        private void HandleObstacle(RaycastHit hit)
        {
            BulletsModel.DispatchWantSplashObstacle(CreateObstacleData(hit));
            _needDestroy = true;
        }

        private void DestroyIfNeed(float time)
        {
            if (_needDestroy || time > _data.MaxFlyDuration)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// The hit point is stored as an offset from the character's Position rather than as a
        /// world point.
        /// </summary>
        private BulletOtherPlayerVolatileData CreateOtherPlayerData(BaseLocalCharacterEntity other, Vector3 point)
        {
            var otherId = other.UserId;
            return new BulletOtherPlayerVolatileData
            {
                SenderUserId = UsersModel.CurrentUserId,
                ActivityId = ActivityId,
                PositionRelativeToPlayer = (Vector3SerializedData) (point - other.Position),
                OtherId = otherId,
                SenderName = UsersModel.CurrentBadge.Name,
                OtherName = UsersModel.GetBadge(otherId).Name
            };
        }

        private BulletObstacleVolatileData CreateObstacleData(RaycastHit hit)
        {
            var position = hit.point;
            // LookRotation of the surface normal points the pose's forward axis out of the hit
            // surface.
            var rotation = Quaternion.LookRotation(hit.normal);
            return new BulletObstacleVolatileData
            {
                SenderUserId = UsersModel.CurrentUserId,
                ActivityId = ActivityId,
                Pose = (PoseSerializedData) new Pose(position, rotation),
                SenderName = UsersModel.CurrentBadge.Name
            };
        }
    }
}
