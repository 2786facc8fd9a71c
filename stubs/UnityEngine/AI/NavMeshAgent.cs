// Stand-in for UnityEngine.AI.NavMeshAgent: an agent that walks its object toward the destination set.
namespace UnityEngine.AI {
  public class NavMeshAgent : Behaviour {
    public Vector3 destination { get; set; }
    public float speed { get; set; } = 3.5f;

    public bool SetDestination(Vector3 target) {
      destination = target;
      // FILL: move the object toward the destination at speed each frame while enabled (on the floor, plainly)
      return true;
    }
  }
}
