// Stand-in for UnityEngine.AI.NavMeshAgent: an agent that walks its object toward the destination set, straight, at its
// speed, turning it the way it goes (the floor is taken as open: no obstacles are avoided).
using UnityEngine.StandIn;

namespace UnityEngine.AI {
  public class NavMeshAgent : Behaviour, Engine.ISimulated {
    public Vector3 destination { get; set; }
    public float speed { get; set; } = 3.5f;

    public bool SetDestination(Vector3 target) {
      destination = target;
      return true;
    }

    void Engine.ISimulated.Step(float time) {
      if (!isActiveAndEnabled) return;
      Vector3 position = transform.position;
      Vector3 way = new Vector3(destination.x - position.x, 0f, destination.z - position.z);
      if (way.sqrMagnitude < 1e-6f) return;
      transform.rotation = Quaternion.LookRotation(way.normalized, Vector3.up);
      transform.position = Vector3.MoveTowards(position, destination, speed * time);
    }
  }
}
