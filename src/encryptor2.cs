/*
 * Encrypts and decrypts text with AES-256 in CBC mode, using a key made directly from a string's
 * UTF-8 bytes and a fixed 16-byte IV shared by both methods. form encrypts activation data with
 * the invoice as key, and adminSide decrypts it with that same invoice.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class encryptor2
{
    private static byte[] GetKey(string key)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        // Shorter keys are padded with zero bytes and longer ones truncated; e.g. "INV-7" is 5
        // bytes and gains 27 zeros, and keys that differ only past byte 32 act alike.
        Array.Resize(ref keyBytes, 32); // AES-256
        return keyBytes;
    }

    public static string Encrypt(string plainText, string key)
    {
        byte[] keyBytes = GetKey(key);
        byte[] iv = new byte[16]; // WAJIB 16 BYTE & NOL

        using (Aes aes = Aes.Create())
        {
            aes.Key = keyBytes;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;

            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                cs.Write(data, 0, data.Length);
                cs.Close();
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public static string Decrypt(string encryptedText, string key)
    {
        byte[] keyBytes = GetKey(key);
        byte[] iv = new byte[16];
        byte[] buffer = Convert.FromBase64String(encryptedText);

        using (Aes aes = Aes.Create())
        {
            aes.Key = keyBytes;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;

            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
                cs.Close();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
