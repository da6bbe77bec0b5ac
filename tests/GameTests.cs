/*
 * Tests that boot the game through Host and the Play helpers, each on a fresh data folder, and
 * check where a start lands, how a cached remote config replaces and then gives way to the shipped
 * level table, what clearing removes, what persists across a restart, and a scripted first fight.
 * Play.Fresh sets the version to "1.0", so any later version counts as new.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void AFirstInstallGoesToTheTutorialLevelAndASecondStartAfterTheGuideToStart()
    {
        Play.Fresh();
        Assert.Equal("OneLevel_gaint", SceneManager.GetActiveScene().name);
        Assert.True(Play.Shown("userGuide"));
        Play.Do("click guide");
        // A second boot after the guide is clicked must skip the tutorial level.
        Host.Boot();
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheCachedRemoteConfigReplacesTheShippedTableUntilANewVersionDeletesIt()
    {
        Play.Fresh();
        int shipped = OneLevelMode.getLevelCount();
        // The cached config holds one level, so the boot below should count exactly 1.
        File.WriteAllText(FileHelper.RemoteConfigCachePath, "{\"levels\":[{\"aiConfig\":[{\"hp\":1}],\"playerConfig\":{\"hp\":1}}]}");
        Host.Boot();
        Assert.Equal(1, OneLevelMode.getLevelCount());
        Application.version = "1.1";
        // "1.1" differs from the "1.0" that Fresh set, so this boot deletes the cache; the next
        // boot falls back to the shipped table.
        Host.Boot();
        Assert.False(File.Exists(FileHelper.RemoteConfigCachePath));
        Host.Boot();
        Assert.Equal(shipped, OneLevelMode.getLevelCount());
    }

    [Fact]
    public void CacheClearDeletesTheCachedConfigAndEveryPref()
    {
        Play.Fresh();
        File.WriteAllText(FileHelper.RemoteConfigCachePath, "{}");
        CacheClear.ClearCachesLevelData();
        Assert.False(File.Exists(FileHelper.RemoteConfigCachePath));
        Data.updateCoins(5);
        CacheClear.ClearPref();
        Host.Boot();
        Assert.Equal(0, Data.getCoins());
        Assert.Equal("OneLevel_gaint", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CoinsUnlocksAndTheChosenCharacterAreKeptForTheNextStart()
    {
        Play.Fresh();
        int published = 0;
        Action count = () => published++;
        // Only the two updates inside this subscription are counted, giving 2; the coins end at
        // 500 - 200 = 300.
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Subscribe(count);
        Data.updateCoins(500);
        Data.updateCoins(-200);
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Unsubscribe(count);
        Data.unlockCharacter(2);
        Data.saveCharacterPlayer1(2);
        Host.Boot();
        Assert.Equal(2, published);
        Assert.Equal(300, Data.getCoins());
        // Character 0 is expected to be unlocked from the start, beside the newly unlocked 2.
        Assert.Equal(new[] { 0, 2 }, Data.getUnlockedCharacters());
        Assert.Equal(2, Data.getCharacterPlayer1());
    }

    /// <summary>The start, on a player's commands: the guide, the countdown, then hit and back off.</summary>
    [Fact]
    public void AFirstInstallPlaysTheGuideAndTheCountdownAndWinsTheFirstLevel()
    {
        // Makes its own data folder as Play.Fresh does, but calls Host.Run without a Host.Boot
        // first.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
        // After the guide and a 4.2 s wait for the countdown, twelve rounds each drag forward and
        // down for 0.7 s and back for 0.3 s, which is 12 s of attacks. A 2.5 s wait then follows
        // the release.
        string script = "click guide\nwait 4.2\n" + string.Concat(Enumerable.Repeat("drag 1 -0.3\nwait 0.7\ndrag -1 0\nwait 0.3\n", 12)) + "release\nwait 2.5\n";
        var output = new StringWriter();
        Host.Run(new StringReader(script), output);
        // Keeps only the text after the last "== ", the final screen.
        string screen = output.ToString().Split("== ").Last();
        Assert.Contains("resultImg: <Image/Result/win>", screen);
        Assert.Contains("[next] 下一关", screen);
        Assert.Equal(1, OneLevelMode.getUnlockedLevel());
        Assert.InRange(OneLevelMode.getLevelStar(0), 1, 3);
    }
}
