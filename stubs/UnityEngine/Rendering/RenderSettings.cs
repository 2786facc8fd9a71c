// Stand-in for UnityEngine.RenderSettings and DynamicGI: the scene's sky material and sun, held (nothing is lit).
namespace UnityEngine {
  public static class RenderSettings {
    public static Material skybox { get; set; } = new Material();
    public static Light sun { get; set; }
  }

  public static class DynamicGI {
    public static void UpdateEnvironment() { }
  }
}
