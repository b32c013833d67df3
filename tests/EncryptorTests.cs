/*
 * Checks that each encryptor turns a code back into its plain text, and that encryptor2 fails with
 * a different key.
 */
using System.Security.Cryptography;
using Xunit;

public class EncryptorTests
{
    [Fact]
    public void EncryptorRoundTripsWithRandomSaltAndIv()
    {
        string first = encryptor.Encrypt("SD Negeri 1>0812", "rahasia");
        string second = encryptor.Encrypt("SD Negeri 1>0812", "rahasia");

        // The same input gives two different codes, yet both decrypt.
        Assert.NotEqual(first, second);
        Assert.Equal("SD Negeri 1>0812", encryptor.Decrypt(first, "rahasia"));
        Assert.Equal("SD Negeri 1>0812", encryptor.Decrypt(second, "rahasia"));
    }

    [Fact]
    public void Encryptor2DecryptsOnlyWithItsKey()
    {
        string code = encryptor2.Encrypt("SD 1>0812>Jl. Mawar>dev>Bu Ani>INV-7>PC (Windows)", "INV-7");

        Assert.Equal("SD 1>0812>Jl. Mawar>dev>Bu Ani>INV-7>PC (Windows)", encryptor2.Decrypt(code, "INV-7"));
        // A wrong key must throw CryptographicException, not return other text.
        Assert.Throws<CryptographicException>(() => encryptor2.Decrypt(code, "INV-8"));
    }
}
