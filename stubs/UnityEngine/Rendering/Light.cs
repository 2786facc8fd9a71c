// Stand-in for UnityEngine.Light: a light's intensity and whether it is on (nothing is lit).
namespace UnityEngine {
  public class Light : Behaviour {
    public float intensity { get; set; } = 1f;
  }
}
