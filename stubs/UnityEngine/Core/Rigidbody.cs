// Stand-in for UnityEngine.Rigidbody: a body's mass and kinematic state; a move sets its object's position; a force
// sets it moving, under gravity, until it is back at the height that it left (the floor it stood on).
using UnityEngine.StandIn;

namespace UnityEngine {
  public enum ForceMode {
    Force,
    Acceleration,
    Impulse,
    VelocityChange
  }

  public class Rigidbody : Component, Engine.ISimulated {
    private Vector3 _velocity;
    private float? _floor;

    public float mass { get; set; } = 1f;
    public bool isKinematic { get; set; }

    public void MovePosition(Vector3 position) => transform.position = position;

    public void AddForce(Vector3 force, ForceMode mode) {
      if (isKinematic) return;
      float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1f;
      _velocity += force * (mode == ForceMode.Force || mode == ForceMode.Impulse ? step / mass : step);
      _floor ??= transform.position.y;
    }

    void Engine.ISimulated.Step(float time) {
      if (_floor is null) return;
      _velocity += Physics.gravity * time;
      Vector3 position = transform.position + _velocity * time;
      if (position.y <= _floor.Value) {
        position.y = _floor.Value;
        _velocity = Vector3.zero;
        _floor = null;
      }
      transform.position = position;
    }
  }
}
