/*
 * Checks how GamePlayerPrefs stores values through PlayerPrefs. It confirms that strings, ints and
 * floats survive a save and a PlayerPrefs.Reload, that typed reads of a wrong-typed or missing key
 * return the given default, and that the CBC/PKCS7 helpers round-trip.
 */
using UnityEngine;
using Xunit;

public class PreferencesTests
{
    [Fact]
    public void StringsAreStoredEncryptedAndSurviveAReload()
    {
        UnityHost.Reset();
        GamePlayerPrefs.DeleteAll();
        GamePlayerPrefs.SetString("player", "Ann");
        GamePlayerPrefs.Save();
        // The plain key name is absent from PlayerPrefs, so the key is stored transformed as well
        // as the value.
        Assert.False(PlayerPrefs.HasKey("player"));
        PlayerPrefs.Reload();
        Assert.Equal("Ann", GamePlayerPrefs.GetString("player"));
    }

    [Fact]
    public void NumbersSurviveAReloadAndAWrongTypedReadGivesTheDefault()
    {
        UnityHost.Reset();
        GamePlayerPrefs.DeleteAll();
        GamePlayerPrefs.SetInt("coins", 42);
        GamePlayerPrefs.SetFloat("speed", 1.5f);
        GamePlayerPrefs.SetString("name", "Ann");
        GamePlayerPrefs.Save();
        PlayerPrefs.Reload();
        Assert.Equal(42, GamePlayerPrefs.GetInt("coins"));
        Assert.Equal(1.5f, GamePlayerPrefs.GetFloat("speed"));
        // "name" holds a string, so reading it as int or float falls back to the defaults 7 and
        // 2f.
        Assert.Equal(7, GamePlayerPrefs.GetInt("name", 7));
        Assert.Equal(2f, GamePlayerPrefs.GetFloat("name", 2f));
        Assert.Equal(9, GamePlayerPrefs.GetInt("missing", 9));
        Assert.True(GamePlayerPrefs.HasKey("coins"));
        GamePlayerPrefs.DeleteKey("coins");
        Assert.False(GamePlayerPrefs.HasKey("coins"));
        Assert.Equal(3, GamePlayerPrefs.GetInt("coins", 3));
    }

    [Fact]
    public void CbcPkcs7HelpersGoBothWays()
    {
        string enc = GamePlayerPrefs.Encrypt_CBC_7("track 7 赛道", "0123456789abcdef", "fedcba9876543210");
        Assert.NotEqual("track 7 赛道", enc);
        // One 16-byte block after Base64 decoding. PKCS7 pads any plaintext shorter than 16 bytes
        // up to a full block, so the encoded text must fit under that.
        Assert.Equal(16, System.Convert.FromBase64String(enc).Length);
        Assert.Equal("track 7 赛道", GamePlayerPrefs.Decrypt_CBC_7(enc, "0123456789abcdef", "fedcba9876543210"));
    }
}
