/*
 * Debug fly-camera style mover for a target transform. Each frame it first checks an activation
 * key combination that toggles movement. While movement is active, it rotates and translates the
 * target along world axes from held keys. Rotation and translation are scaled by Time.deltaTime,
 * so speeds are per second.
 */
using UnityEngine;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.DebugLib.Components
{
    [AddComponentMenu("PrinoNo/MovingHelper")]
    public class MovingHelper : MonoBehaviour
    {
        [SerializeField] private float _rotationSpeed = 40f;
        [SerializeField] private float _movingSpeed = 2f;

        [SerializeField] private bool _workOnlyInEditor = false;
        [SerializeField] private bool _isMovingActive = false;
        [SerializeField] private Transform _transformTarget = default;
        [SerializeField] private KeyCode[] _keyCodesActivateDeactivate = default;

        [SerializeField] private KeyCode _keyCodeRotateUp = KeyCode.UpArrow;
        [SerializeField] private KeyCode _keyCodeRotateDown = KeyCode.DownArrow;
        [SerializeField] private KeyCode _keyCodeRotateRight = KeyCode.RightArrow;
        [SerializeField] private KeyCode _keyCodeRotateLeft = KeyCode.LeftArrow;

        [SerializeField] private KeyCode _keyCodeMoveRight = KeyCode.D;
        [SerializeField] private KeyCode _keyCodeMoveLeft = KeyCode.A;
        [SerializeField] private KeyCode _keyCodeMoveForward = KeyCode.W;
        [SerializeField] private KeyCode _keyCodeMoveBack = KeyCode.S;

        private void Awake()
        {
            // Falls back to this object's own transform when no target is assigned.
            _transformTarget = _transformTarget == null
                ? transform
                : _transformTarget;
            // With _workOnlyInEditor set, the component disables itself in built players, so
            // Update never runs there.
            enabled = Application.isEditor || !_workOnlyInEditor;
        }

        private void Update()
        {
            ProcessActivationDeactivation();
            ProcessMovingIfNeed();
        }

        private void ProcessMovingIfNeed()
        {
            if (_isMovingActive)
            {
                ProcessRotation();
                ProcessMoving();
            }
        }

        private void ProcessActivationDeactivation()
        {
            // Toggles movement when InputUtil.IsAllKeys reports true for the configured keys; this
            // runs before movement in the same frame.
            if (InputUtil.IsAllKeys(_keyCodesActivateDeactivate))
            {
                _isMovingActive = !_isMovingActive;
            }
        }

        private void ProcessRotation()
        {
            // Only the first held key in this order applies per frame, so left wins over right,
            // down and up. For example, 40 degrees per second at 60 fps turns about 0.67 degrees a
            // frame.
            if (Input.GetKey(_keyCodeRotateLeft))
            {
                _transformTarget.Rotate(0, -_rotationSpeed * Time.deltaTime, 0, Space.World);
            }
            else if (Input.GetKey(_keyCodeRotateRight))
            {
                _transformTarget.Rotate(0, _rotationSpeed * Time.deltaTime, 0, Space.World);
            }
            else if (Input.GetKey(_keyCodeRotateDown))
            {
                // Rotations use world axes, so down and up tilt about world X regardless of the
                // target's current yaw.
                _transformTarget.Rotate(-_rotationSpeed * Time.deltaTime, 0, 0, Space.World);
            }
            else if (Input.GetKey(_keyCodeRotateUp))
            {
                _transformTarget.Rotate(_rotationSpeed * Time.deltaTime, 0, 0, Space.World);
            }
        }

        private void ProcessMoving()
        {
            // One direction per frame, forward first. World-space translation ignores the target's
            // facing; 2 units per second with a 0.5 second delta moves 1 unit.
            if (Input.GetKey(_keyCodeMoveForward))
            {
                _transformTarget.Translate(0, 0, _movingSpeed * Time.deltaTime, Space.World);
            }
            else if (Input.GetKey(_keyCodeMoveBack))
            {
                _transformTarget.Translate(0, 0, -_movingSpeed * Time.deltaTime, Space.World);
            }
            else if (Input.GetKey(_keyCodeMoveLeft))
            {
                _transformTarget.Translate(-_movingSpeed * Time.deltaTime, 0, 0, Space.World);
            }
            else if (Input.GetKey(_keyCodeMoveRight))
            {
                _transformTarget.Translate(_movingSpeed * Time.deltaTime, 0, 0, Space.World);
            }
        }
    }
}
