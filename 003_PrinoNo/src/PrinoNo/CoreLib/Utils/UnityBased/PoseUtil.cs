/*
 * Extension helpers that read and write world or local Pose on a Transform, copy one transform's
 * placement to another with an offset, and aim forward along a direction.
 */
using UnityEngine;

namespace PrinoNo.CoreLib.Utils.UnityBased {
  public static class PoseUtil {
    public static Pose GetPose(this Transform transform) => new(transform.position, transform.rotation);

    public static void SetPose(this Transform transform, Pose pose) {
      transform.position = pose.position;
      transform.rotation = pose.rotation;
    }

    public static void CopyPose(this Transform copyTo, Transform copyFrom, bool copyOnlyPosition = false,
      Vector3 offset = new Vector3()) {
      // The offset is added in world space, not rotated by copyFrom.
      var anchorPosition = copyFrom.position + offset;
      if (copyOnlyPosition) copyTo.position = anchorPosition;
      else {
        copyTo.SetPositionAndRotation(anchorPosition, copyFrom.rotation);
      }
    }

    public static void SetDirection(this Transform target, Vector3 direction, bool useReverse = false, float multiplierY = 1) {
      // multiplierY scales the vertical part first; 0 flattens aiming to the horizontal plane.
      direction.y *= multiplierY;
      target.forward = useReverse ? -direction : direction;
    }

    public static Pose GetLocalPose(this Transform transform) => new(transform.localPosition, transform.localRotation);

    public static void SetLocalPose(this Transform transform, Pose pose) {
      transform.localPosition = pose.position;
      transform.localRotation = pose.rotation;
    }

    /// <summary>
    /// Random.value in [0,1] gives a yaw of 0 to 360 degrees about world up.
    /// </summary>
    public static Quaternion GetRandomRotationY() => Quaternion.Euler(360f * Random.value * Vector3.up);
  }
}
