// Stand-in for UnityEngine.Rigidbody: a body's mass and kinematic state; a move sets its object's position (nothing
// is simulated).
namespace UnityEngine {
  public enum ForceMode {
    Force,
    Acceleration,
    Impulse,
    VelocityChange
  }

  public class Rigidbody : Component {
    public float mass { get; set; } = 1f;
    public bool isKinematic { get; set; }

    public void MovePosition(Vector3 position) => transform.position = position;

    public void AddForce(Vector3 force, ForceMode mode) {
      // FILL: the body's move under the force and gravity (an impulse up makes a jump that comes back down)
    }
  }
}
