// Stand-in for UnityEngine.Sprite: a blank piece of art (nothing is drawn).
namespace UnityEngine {
  public sealed class Sprite : Object { }
}
