/*
 * Exercises the menus end to end through the Play helper: each test starts from Play.Fresh(),
 * drives scenes with scripted commands, then checks the rendered screen text, the shown buttons,
 * the saved progress in OneLevelMode and Data, and the active scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheLevelSelectOpensOnThePageOfTheUnlockedLevelAndEntersOnlyUnlockedLevels()
    {
        Play.Fresh();
        // Unlocking index 9 shows up as button 关卡 10, so button labels are one more than level
        // indices.
        OneLevelMode.unlockLevel(9);
        OneLevelMode.saveLevelStar(0, 2);
        string screen = Play.Do("open LevelSelect");
        // The select screen is expected to open on page 1, the page holding the unlocked 关卡 10.
        Assert.Equal(1, Play.Find<PageView>().currentPageIndex);
        Assert.Contains("[btn] 关卡 10 <Image/Level/unlock>", screen);
        Assert.Contains("[btn] 关卡 11 <Image/Level/lock>", screen);
        Assert.DoesNotContain("关卡 13", screen);
        Assert.True(Play.Shown("left"));
        Assert.False(Play.Shown("right"));
        // The wait gives the page turn time to finish before the page index is read.
        Play.Do("click left", "wait 0.5");
        Assert.Equal(0, Play.Find<PageView>().currentPageIndex);
        Assert.False(Play.Shown("left"));
        LevelPage first = Play.Find<PageView>().transform.GetChild(0).GetChild(0).GetComponent<LevelPage>();
        // The two stars saved for level 0 appear as two Image children under its star object.
        Assert.Equal(2, first.levels[0].starObj.GetComponentsInChildren<UnityEngine.UI.Image>().Length);
        // Clicking a locked level must leave the scene unchanged.
        Play.Do("click 关卡 11");
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
        Play.Do("click 关卡 10");
        Assert.Equal("OneLevel_gaint", SceneManager.GetActiveScene().name);
        Assert.Equal(9, OneLevelMode.getLevelCurrent());
        OneLevelMode.unlockLevel(7);
        Play.Do("open LevelSelect");
        // After unlockLevel(7), following the earlier unlockLevel(9), reopening is expected on
        // page 0.
        Assert.Equal(0, Play.Find<PageView>().currentPageIndex);
    }

    [Fact]
    public void ACharacterIsUnlockedByEnoughCoinsOrByAVideo()
    {
        Play.Fresh();
        Play.Do("open CharacterSelect", "click right", "click right");
        Assert.Equal("潮流达人", Play.Find<CharacterSelectManager>().manName.text);
        Play.Do("click unlock");
        Assert.DoesNotContain(2, Data.getUnlockedCharacters());
        Assert.True(Play.Shown("unlock"));
        // Paying with 1500 coins leaves 300, so character 2 costs 1200 here.
        Data.updateCoins(1500);
        Play.Do("click unlock");
        Assert.Contains(2, Data.getUnlockedCharacters());
        Assert.Equal(300, Data.getCoins());
        Assert.True(Play.Shown("select"));
        // Watching the video unlocks character 3 without touching the coin balance.
        Play.Do("click right", "click tv");
        Assert.Contains(3, Data.getUnlockedCharacters());
        Play.Do("click select");
        Assert.Equal(3, Data.getCharacterPlayer1());
        Assert.Equal("OneLevel_gaint", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStartScreensVideoGivesCoinsAndPayAnswersUnpaid()
    {
        Play.Fresh();
        Play.Do("open Start", "click freeCoins");
        Assert.Equal(100, Data.getCoins());
        // Starting from 100 coins, the pay call must leave the balance unchanged and write 支付失败 to
        // the player log.
        SDKManager.Instance.SDKPay(1, "6");
        Assert.Equal(100, Data.getCoins());
        Assert.Contains("支付失败", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Player.log")));
    }
}
