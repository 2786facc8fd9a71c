// Stand-in for UnityEngine.Pose (Unity is not available outside the engine).
using System;

namespace UnityEngine {
  [Serializable]
  public struct Pose {
    public Vector3 position;
    public Quaternion rotation;

    public Pose(Vector3 position, Quaternion rotation) {
      this.position = position;
      this.rotation = rotation;
    }

    public static Pose identity => new Pose(Vector3.zero, Quaternion.identity);
  }
}
