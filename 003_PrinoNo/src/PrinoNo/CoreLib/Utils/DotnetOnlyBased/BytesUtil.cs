/*
 * Encrypts bytes with AES under a key chosen from 255 candidates and appends that key's MD5 hash.
 * DeTransform finds the key again by trying every candidate until the trailing hash matches. Both
 * directions share one static MD5 and one Aes instance.
 */
using System;
using System.Security.Cryptography;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
  public static class BytesUtil {
    private static readonly MD5 Md5 = MD5.Create();
    private static readonly Aes Aes = Aes.Create();

    public static byte[] Transform(byte[] input) {
      // Ticks % 255 gives 0 to 254, the same range DeTransform scans.
      var key = GenerateKey((byte) (DateTime.Now.Ticks % 255));
      var hash = Md5.ComputeHash(key);

      // The 16-byte key also serves as IV; the output is the ciphertext followed by the 16-byte
      // hash of the key.
      var cipheredBytes = Aes.CreateEncryptor(key, key).TransformFinalBlock(input, 0, input.Length);
      var result = new byte[cipheredBytes.Length + hash.Length];
      Array.Copy(cipheredBytes, result, cipheredBytes.Length);
      Array.Copy(hash, 0, result, cipheredBytes.Length, hash.Length);
      return result;
    }

    public static byte[] DeTransform(byte[] input) {
      for (byte value = 0; value < 255; value++) {
        var key = GenerateKey(value);
        var hash = Md5.ComputeHash(key);
        if (!EndsWith(input, hash)) continue;
        var decryptor = Aes.CreateDecryptor(key, key);
        var count = input.Length - hash.Length;
        return decryptor.TransformFinalBlock(input, 0, count);
      }

      // No candidate's hash matches the tail, so an empty array is returned.
      return Array.Empty<byte>();
    }

    private static byte[] GenerateKey(byte value) {
      // Value 2 gives 257 * 259 = 66563, which is hashed as its four bytes.
      var bytes = BitConverter.GetBytes((value + 255) * (value * value + 255));
      return Md5.ComputeHash(bytes);
    }

    private static bool EndsWith(byte[] source, byte[] match) {
      if (source.Length < match.Length) return false;
      
      for (var i = 0; i < match.Length; i++) {
        if (source[source.Length - match.Length + i] != match[i]) return false;
      }

      return true;
    }
  }
}
