// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and TextureFormat: sizes and pixels held in memory.
using System;

namespace UnityEngine {
  public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4, BGRA32 = 14 }

  public class Texture : Object {
    public virtual int width { get; protected set; }
    public virtual int height { get; protected set; }
  }

  public class Texture2D : Texture {
    private Color32[] _pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
      this.width = width;
      this.height = height;
      format = textureFormat;
      mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
      _pixels = new Color32[width * height];
    }

    public TextureFormat format { get; }
    public int mipmapCount { get; }

    public Color32[] GetPixels32() => (Color32[])_pixels.Clone();

    public void SetPixels32(Color32[] colors) => _pixels = (Color32[])colors.Clone();

    // Reads from RenderTexture.active, which nothing renders into: the pixels stay as they are.
    public void ReadPixels(Rect source, int destX, int destY) { }

    public void Apply() { }
  }

  public class RenderTexture : Texture {
    public RenderTexture(int width, int height, int depth) {
      this.width = width;
      this.height = height;
    }

    public static RenderTexture active { get; set; }
  }
}
