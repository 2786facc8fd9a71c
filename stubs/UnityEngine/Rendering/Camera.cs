// Stand-in for UnityEngine.Camera: holds the texture it would render into (nothing is rendered), and maps between
// the world, the viewport and the screen by its pose and perspective (field of view, the screen's aspect).
namespace UnityEngine {
  public class Camera : Behaviour {
    public RenderTexture targetTexture { get; set; }
    public float fieldOfView { get; set; } = 60f;
    public float nearClipPlane { get; set; } = 0.3f;

    private float Aspect => targetTexture != null
      ? (float)targetTexture.width / targetTexture.height
      : (float)Screen.width / Screen.height;

    private float TanHalfFov => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

    // x and y from 0 to 1 across the view, z the distance in front of the camera.
    public Vector3 WorldToViewportPoint(Vector3 position) {
      Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
      float z = local.z != 0f ? local.z : 1e-6f;
      return new Vector3(
        (local.x / (z * TanHalfFov * Aspect) + 1f) / 2f,
        (local.y / (z * TanHalfFov) + 1f) / 2f,
        local.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position) {
      var local = new Vector3(
        (position.x * 2f - 1f) * TanHalfFov * Aspect * position.z,
        (position.y * 2f - 1f) * TanHalfFov * position.z,
        position.z);
      return transform.position + transform.rotation * local;
    }

    public Ray ScreenPointToRay(Vector3 position) {
      var viewport = new Vector3(position.x / Screen.width, position.y / Screen.height, 1f);
      return new Ray(transform.position, ViewportToWorldPoint(viewport) - transform.position);
    }
  }
}
