/*
 * Round-trip checks of the three ciphers the backend calls use, through the project's own DesUtil,
 * AesUtil and AES256Util. Each must turn sealed text back into the same JSON. A different key or
 * input must change the result.
 */
using daltelor.Utils;
using Xunit;

namespace daltelor.Tests;

/// <summary>The envelopes every backend call rests on, through the project's own code.</summary>
public class EnvelopeTests
{
    private const string Json = "{\"cmd\":\"bdStream\",\"param\":{\"content\":\"你好\"}}";

    [Fact]
    public void DesRoundTripsAndAWrongKeyGivesError()
    {
        string sealedText = DesUtil.Encrypt(Json, "1030abcd");
        Assert.NotEqual(Json, sealedText);
        Assert.Equal(Json, DesUtil.Decrypt(sealedText, "1030abcd"));
        // A wrong DES key gives the string "error" instead of throwing, so callers must compare
        // against it.
        Assert.Equal("error", DesUtil.Decrypt(sealedText, "1057abcd"));
    }

    [Fact]
    public void AesRoundTripsWithTheOldStackKey()
    {
        // The same key and the same third argument (empty here) must be passed to both Encrypt and
        // Decrypt.
        string sealedText = AesUtil.Encrypt(Json, "winp1017" + "a1b2", "");
        Assert.NotEqual(Json, sealedText);
        Assert.Equal(Json, AesUtil.Decrypt(sealedText, "winp1017" + "a1b2", ""));
    }

    [Fact]
    public void Aes256KeyIsBuiltFromTheUrlsCAndT()
    {
        string sealedText = AES256Util.EncryptWithAES("14012", "winxze", "1700000000000", Json);
        // Decryption needs the same c, a and t that sealed the body, which is why Backend reads
        // all three from the request URL.
        Assert.Equal(Json, AES256Util.DecryptWithAES("14012", "winxze", "1700000000000", sealedText));
        // another command code or time stamp gives another key
        Assert.NotEqual(sealedText, AES256Util.EncryptWithAES("14038", "winxze", "1700000000000", Json));
        Assert.NotEqual(sealedText, AES256Util.EncryptWithAES("14012", "winxze", "1700000000001", Json));
    }
}
