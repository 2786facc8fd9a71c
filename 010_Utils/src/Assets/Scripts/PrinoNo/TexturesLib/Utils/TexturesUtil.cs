/*
 * Crops, resizes, warps, copies and alpha-blends Unity texture pixels on the CPU. Most operations
 * read a texture with GetPixels32, work on a flat Color32 array stored row by row (index = y *
 * width + x), then write it back through ApplyColors. Overloads that return a Texture2D allocate
 * one of the requested size and format, then delegate to the overload that fills an existing
 * output. The array-level methods can be chained without uploading between steps. The
 * RenderTexture copy temporarily replaces RenderTexture.active and restores it afterwards.
 */
using UnityEngine;

namespace PrinoNo.TexturesLib.Utils
{
    public static class TexturesUtil
    {
        public static Texture2D GetTextureByArea(Texture2D source, RectInt area,
            TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
        {
            var result = new Texture2D(area.width, area.height, textureFormat, mipmap);
            GetTextureByArea(result, source, area);
            return result;
        }

        public static void GetTextureByArea(Texture2D output, Texture2D source, RectInt area)
        {
            // The output texture must hold exactly area.width * area.height pixels, because the
            // cropped array is written back whole with SetPixels32.
            ApplyColors(output, GetArea(source.GetPixels32(), GetTextureSize(source), area));
        }

        /// <summary>
        /// The area may extend past the source, since every coordinate is clamped to the nearest
        /// edge pixel. For example, with area.x = -2 and width 3, source columns 0, 0, 0 are read,
        /// repeating the left edge.
        /// </summary>
        public static Color32[] GetArea(Color32[] sourceColors, Vector2Int sourceSize, RectInt area)
        {
            var targetColors = new Color32[area.width * area.height];

            for (var y = 0; y < area.height; y++)
            {
                var y0 = y * area.width; //targetColors
                // The source row is clamped and turned into a row offset once per row, so the
                // inner loop only adds the clamped column.
                var y1 = Mathf.Clamp(y + area.y, 0, sourceSize.y - 1) * sourceSize.x; //sourceColors
                for (var x = 0; x < area.width; x++)
                {
                    var targetId = y0 + x;
                    var xId = Mathf.Clamp(x + area.x, 0, sourceSize.x - 1);
                    var sourceId = y1 + xId;
                    targetColors[targetId] = sourceColors[sourceId];
                }
            }

            return targetColors;
        }
        
        public static void Blend(Texture2D target, Texture2D overlay, Vector2Int overlayPosition)
        {
            var targetColors = target.GetPixels32();
            var targetSize = GetTextureSize(target);
            var overlayColors = overlay.GetPixels32();
            var overlaySize = GetTextureSize(overlay);
            var overlayArea = new RectInt(overlayPosition, overlaySize);
            Blend(targetColors, targetSize, overlayColors, overlayArea);
            ApplyColors(target, targetColors);
        }
        
        /// <summary>
        /// The loops visit only the intersection of overlayArea with the target rectangle, so an
        /// overlay hanging off any side is clipped. overlayColors must be laid out row by row with
        /// overlayArea.width columns.
        /// </summary>
        public static void Blend(Color32[] targetColors, Vector2Int targetSize, Color32[] overlayColors, RectInt overlayArea)
        {
            for (var y = Mathf.Max(overlayArea.yMin,0); y < Mathf.Min(overlayArea.yMax,targetSize.y); y++)
            {
                var ty0 = y * targetSize.x;
                var oy0 = (y - overlayArea.yMin) * overlayArea.width;

                for (var x = Mathf.Max(overlayArea.xMin,0); x < Mathf.Min(overlayArea.xMax,targetSize.x); x++)
                {
                    var targetId = ty0 + x;
                    // Subtracting xMin skips clipped overlay columns. For example, with xMin = -3
                    // the loop starts at x = 0, which reads overlay column 3.
                    var overlayId = oy0 + x - overlayArea.xMin;

                    var targetColor = targetColors[targetId];
                    var overlayColor = overlayColors[overlayId];
                    // Each channel, alpha included, is a linear mix weighted by the overlay alpha,
                    // and the byte cast truncates. For example, target a = 255 with overlay a =
                    // 128 gives 255 * 0.498 + 128 * 0.502 = 191.25, stored as 191.
                    var alpha = overlayColor.a / 255f;

                    var r = (byte)(targetColor.r * (1f - alpha) + overlayColor.r * alpha);
                    var g = (byte)(targetColor.g * (1f - alpha) + overlayColor.g * alpha);
                    var b = (byte)(targetColor.b * (1f - alpha) + overlayColor.b * alpha);
                    var a = (byte)(targetColor.a * (1f - alpha) + overlayColor.a * alpha);

                    targetColors[targetId] = new Color32(r, g, b, a);
                }
            }
        }
        
        /// <summary>
        /// corners are read as left-bottom, right-bottom, right-top, left-top in source pixel
        /// coordinates. Each output pixel interpolates bilinearly across that quad and takes the
        /// nearest source pixel. Sample positions index sourceColors without clamping, so the
        /// corners need to lie inside the source.
        /// </summary>
        public static void GetTextureByCorners(Texture2D output, Texture2D source, Vector2Int[] corners)
        {
            
            var targetColors = new Color32[output.width * output.height];
            var sourceColors = source.GetPixels32();
            var sourceWidth = source.width;
            
            var leftBottom = new Vector2(corners[0].x, corners[0].y);
            var rightBottom = new Vector2(corners[1].x, corners[1].y);
            var rightTop = new Vector2(corners[2].x, corners[2].y);
            var leftTop = new Vector2(corners[3].x, corners[3].y);
        
            var width = output.width;
            var height = output.height;
        
            // Dividing by width - 1 makes the last column land exactly on the right edge, where x
            // * stepX = 1.
            var stepX = 1.0f / (width - 1);
            var stepY = 1.0f / (height - 1);
        
            for (var y = 0; y < height; y++)
            {
                var t = y * width;
                var leftPoint = Vector2.Lerp(leftBottom, leftTop, y * stepY);
                var rightPoint = Vector2.Lerp(rightBottom, rightTop, y * stepY);
        
                for (var x = 0; x < width; x++)
                {
                    var samplePos = Vector2.Lerp(leftPoint, rightPoint, x * stepX);
                    // Casting truncates toward zero, so samples take the lower-left pixel rather
                    // than rounding.
                    var sampleInt = new Vector2Int((int)samplePos.x, (int)samplePos.y);
                    var sourceId = (sampleInt.y * sourceWidth) + sampleInt.x;
                    targetColors[t + x] = sourceColors[sourceId];
                }
            }

            ApplyColors(output, targetColors);
        }

        public static Texture2D GetTextureByCorners(Texture2D source, Vector2Int[] corners, Vector2Int outputSize,
            TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
        {
            var output = new Texture2D(outputSize.x, outputSize.y, textureFormat, mipmap);
            GetTextureByCorners(output, source, corners);
            return output;
        }

        public static Texture2D GetResized(Texture2D source, Vector2Int outputSize,
            TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
        {
            var output = new Texture2D(outputSize.x, outputSize.y, textureFormat, mipmap);
            GetResized(output, source);
            return output;
        }

        public static void GetResized(Texture2D output, Texture2D source)
        {
            var sourceSize = GetTextureSize(source);
            var outputSize = GetTextureSize(output);
            var targetColors = GetResized(source.GetPixels32(), sourceSize, outputSize);
            ApplyColors(output, targetColors);
        }
        
        public static Color32[] GetResized(Color32[] sourceColors, Vector2Int sourceSize, Vector2Int outputSize)
        {
            var targetColors = new Color32[outputSize.x * outputSize.y];
        
            for (var y = 0; y < outputSize.y; y++)
            {
                // This nearest-neighbour mapping sends the first and last output rows and columns
                // to the source's first and last ones. For example, with source width 5 and output
                // width 3, columns 0, 2 and 4 are read.
                var yNormalized = (int)((sourceSize.y - 1) * y * 1f / (outputSize.y-1));
                var y0 = y * outputSize.x;
                var y1 = yNormalized * sourceSize.x;
        
                for (var x = 0; x < outputSize.x; x++)
                {
                    var xNormalized = (int)((sourceSize.x - 1) * x * 1f / (outputSize.x-1));
                    var targetId = y0 + x;
                    var sourceId = y1 + xNormalized;
                    targetColors[targetId] = sourceColors[sourceId];
                }
            }

            return targetColors;
        }

        /// <summary>
        /// Apply uploads the pixels to the GPU, so each method that ends here pays one upload.
        /// </summary>
        public static void ApplyColors(Texture2D texture, Color32[] colors)
        {
            texture.SetPixels32(colors);
            texture.Apply();
        }

        public static Texture2D Copy(Texture2D texture)
        {
            // A mip chain is requested only when the source has more than one mip level. Only the
            // top level's pixels are copied, and Apply rebuilds the lower levels.
            var copy = new Texture2D(texture.width, texture.height, texture.format, texture.mipmapCount>1);
            ApplyColors(copy, texture.GetPixels32());
            return copy;
        }

        public static void Copy(RenderTexture source, Texture2D destination, int destinationX = 0, int destinationY = 0)
        {
            // ReadPixels reads from whichever RenderTexture is active, so the caller's active
            // target is saved here and restored after the read.
            var prevActive = RenderTexture.active;
            RenderTexture.active = source;
            // The whole source is written with its lower-left corner at (destinationX,
            // destinationY), so the destination must have room for it at that offset.
            destination.ReadPixels(new Rect(0, 0, source.width, source.height), destinationX, destinationY);
            destination.Apply();
            RenderTexture.active = prevActive;
        }

        public static Texture2D Copy(RenderTexture source,
            TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = false)
        {
            var copy = new Texture2D(source.width, source.height, textureFormat, mipChain);
            Copy(source, copy);
            return copy;
        }

        /// <summary>
        /// The two colours are equal only when all four bytes match exactly.
        /// </summary>
        public static bool AreColorsEquals(Color32 lhs, Color32 rhs)
        {
            return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
        }

        public static Vector2Int GetTextureSize(Texture texture)
        {
            return new Vector2Int(texture.width, texture.height);
        }
    }
}
