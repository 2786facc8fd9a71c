/*
 * Builds a password of the given length: the first N characters come from the symbol set, the rest
 * from letters and digits lacking l, I, O, 0 and 1, then all are shuffled by cryptographic random
 * sort keys.
 */
using System.Linq;
using System.Security.Cryptography;

namespace CyveVik.Core.Services.Auth
{
    public static class PasswordGeneratorService
    {
        private const string Alphanumerics = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private const string NonAlphanumerics = "!@#$%^&*()-_=+?";

        public static string GeneratePassword(int length, int numberOfNonAlphanumericCharacters)
        {
            var chars = Enumerable.Range(0, length)
                .Select(i => i < numberOfNonAlphanumericCharacters ? Pick(NonAlphanumerics) : Pick(Alphanumerics))
                .OrderBy(_ => RandomNumberGenerator.GetInt32(int.MaxValue));
            return new string(chars.ToArray());
        }

        private static char Pick(string from) => from[RandomNumberGenerator.GetInt32(from.Length)];
    }
}
