// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and TextureFormat: sizes and pixels held in memory;
// a Texture2D encodes its pixels as a PNG.
using System;
using System.IO;
using System.IO.Compression;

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

    /// <summary>
    /// This stub takes an array of any length, while Unity rejects one too small to fill the
    /// texture.
    /// </summary>
    public void SetPixels32(Color32[] colors) => _pixels = (Color32[])colors.Clone();

    // Reads from RenderTexture.active, which nothing renders into: the pixels stay as they are.
    public void ReadPixels(Rect source, int destX, int destY) { }

    /// <summary>
    /// Empty in this stub; Unity uploads the changed pixels to the GPU here.
    /// </summary>
    public void Apply() { }

    // The pixels as a PNG file (8-bit RGBA, rows from the top as PNG stores them; Unity's rows start at the bottom).
    public byte[] EncodeToPNG() {
      var raw = new MemoryStream();
      for (int y = height - 1; y >= 0; y--) {
        raw.WriteByte(0);
        for (int x = 0; x < width; x++) {
          Color32 c = _pixels[y * width + x];
          raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
        }
      }
      var compressed = new MemoryStream();
      using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true)) raw.WriteTo(zlib);

      var png = new MemoryStream();
      png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
      var header = new byte[13];
      WriteBigEndian(header, 0, (uint)width);
      WriteBigEndian(header, 4, (uint)height);
      header[8] = 8;
      header[9] = 6;
      WritePngChunk(png, "IHDR", header);
      WritePngChunk(png, "IDAT", compressed.ToArray());
      WritePngChunk(png, "IEND", new byte[0]);
      return png.ToArray();
    }

    private static void WritePngChunk(Stream png, string type, byte[] data) {
      var buffer = new byte[4];
      WriteBigEndian(buffer, 0, (uint)data.Length);
      png.Write(buffer, 0, 4);
      byte[] typeAndData = new byte[4 + data.Length];
      for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
      Array.Copy(data, 0, typeAndData, 4, data.Length);
      png.Write(typeAndData, 0, typeAndData.Length);
      WriteBigEndian(buffer, 0, Crc32(typeAndData));
      png.Write(buffer, 0, 4);
    }

    private static void WriteBigEndian(byte[] buffer, int offset, uint value) {
      for (int i = 0; i < 4; i++) buffer[offset + i] = (byte)(value >> (24 - 8 * i));
    }

    private static uint Crc32(byte[] bytes) {
      uint crc = 0xFFFFFFFF;
      foreach (byte b in bytes) {
        crc ^= b;
        for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
      }
      return ~crc;
    }
  }

  public class RenderTexture : Texture {
    /// <summary>
    /// The depth argument is ignored in this stub; Unity uses it as the bit depth of the depth
    /// buffer.
    /// </summary>
    public RenderTexture(int width, int height, int depth) {
      this.width = width;
      this.height = height;
    }

    public static RenderTexture active { get; set; }

    /// <summary>
    /// Does nothing in this stub; Unity frees the texture's GPU resources here.
    /// </summary>
    public void Release() { }
  }
}
