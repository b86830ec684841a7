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
        Assert.False(PlayerPrefs.HasKey("player"));
        PlayerPrefs.Reload();
        Assert.Equal("Ann", GamePlayerPrefs.GetString("player"));
    }
}
