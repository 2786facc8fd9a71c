// Stand-in for UnityEngine.Graphics: a copy of one texture into another (nothing is drawn).
namespace UnityEngine {
  public static class Graphics {
    public static void Blit(Texture source, RenderTexture dest) { }
  }
}
