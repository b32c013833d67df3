/*
 * Encrypts and decrypts text with AES-256 in CBC mode, using a key derived from a passphrase by
 * PBKDF2, and produces a self-contained Base64 string. Encrypt draws a fresh random salt and IV
 * block and prepends both to the ciphertext; Decrypt peels them off at fixed offsets to rebuild
 * the same key and IV. Both methods share Keysize and DerivationIterations, so changing either
 * makes earlier output undecryptable.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public static class encryptor
{
    /// <summary>
    /// In bits; Keysize / 8 = 32 gives the key length and also the width of the salt and IV
    /// sections in the output.
    /// </summary>
    private const int Keysize = 256;
    private const int DerivationIterations = 1000;

    public static string Encrypt(string plainText, string passPhrase)
    {
        // New salt and IV bytes on each call mean that encrypting the same text twice gives
        // different strings.
        var saltStringBytes = Generate256BitsOfRandomEntropy();
        var ivStringBytes = Generate256BitsOfRandomEntropy();

        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
        {
            var keyBytes = password.GetBytes(Keysize / 8);

            using (var aes = Aes.Create())
            {
                aes.BlockSize = 128; // MATCH with TS
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                // Only the first 16 of the 32 IV bytes are used, matching the 128-bit block size,
                // though all 32 are stored.
                using (var encryptor = aes.CreateEncryptor(keyBytes, ivStringBytes.Take(aes.BlockSize / 8).ToArray()))
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        cs.Write(plainTextBytes, 0, plainTextBytes.Length);
                        cs.FlushFinalBlock();
                    }

                    // The layout is salt (32 bytes) + IV block (32) + ciphertext; e.g. "hello"
                    // pads to 16 bytes, giving 80 bytes and 108 Base64 characters.
                    var cipherTextBytes = saltStringBytes
                        .Concat(ivStringBytes)
                        .Concat(ms.ToArray())
                        .ToArray();

                    return Convert.ToBase64String(cipherTextBytes);
                }
            }
        }
    }

    public static string Decrypt(string cipherText, string passPhrase)
    {
        var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);

        var saltStringBytes = cipherTextBytesWithSaltAndIv
            .Take(Keysize / 8)
            .ToArray();

        var ivStringBytes = cipherTextBytesWithSaltAndIv
            .Skip(Keysize / 8)
            .Take(Keysize / 8)
            .ToArray();

        // Everything after the first 64 bytes is ciphertext.
        var cipherTextBytes = cipherTextBytesWithSaltAndIv
            .Skip((Keysize / 8) * 2)
            .Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2))
            .ToArray();

        using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
        {
            var keyBytes = password.GetBytes(Keysize / 8);

            using (var aes = Aes.Create())
            {
                aes.BlockSize = 128; // MATCH with TS
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                using (var decryptor = aes.CreateDecryptor(keyBytes, ivStringBytes.Take(aes.BlockSize / 8).ToArray()))
                using (var ms = new MemoryStream(cipherTextBytes))
                using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                using (var sr = new StreamReader(cs, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }
    }

    private static byte[] Generate256BitsOfRandomEntropy()
    {
        var randomBytes = new byte[32];

        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(randomBytes);
        }

        return randomBytes;
    }
}
