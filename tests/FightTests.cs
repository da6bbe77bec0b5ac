/*
 * Each test starts a fight through Play.StillFight or Play.Fight and lands a hit by touching one
 * fighter's weaponAttack part to another fighter's head or body. Time passes through Engine.Run or
 * "wait" steps, and the results are read from HP, coins, shown panels, camera size and the saved
 * unlocked level. A 0.6 s wait lets a repeated hit land again. A 2.1 s wait comes before the
 * panels that follow a loss or a win are checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    [Fact]
    public void APartHurtsOnlyTheTagsItListsOnceIn05SecondsAndNeverAFighterItAvoids()
    {
        var (player, ai) = Play.StillFight();
        float hp = ai.HP;
        // A head hit costs the AI 20 HP and the attacker nothing, and the AI's health bar fill
        // follows HP over HP_BASE.
        Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "head"));
        Assert.Equal(hp - 20, ai.HP);
        Assert.Equal(player.HP_BASE, player.HP);
        Assert.Equal(ai.HP / ai.HP_BASE, Play.Find<GaintManGenManager>().HPSliderAI.fillAmount);
        // A second touch at once, even on another part, deals no damage until time has passed.
        Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "body"));
        Assert.Equal(hp - 20, ai.HP);
        Engine.Run(0.6f);
        Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "body"));
        Assert.Equal(hp - 40, ai.HP);
        Engine.Run(0.6f);
        // Once the AI's tag is in attackAvoid, the hit is ignored even after the wait.
        player.attackAvoid.Add("AI");
        Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "head"));
        Assert.Equal(hp - 40, ai.HP);
        // A new opponent is hurt at once, then throttled like the first.
        Play.Fight(3);
        ManAI[] ais = Play.All<ManAI>();
        FightCollider weapon = Play.Part(Play.Player, "weaponAttack");
        Play.Touch(weapon, Play.Part(ais[0], "head"));
        hp = ais[1].HP;
        // ais[1] loses 20 right after ais[0] was hit, so the wait is kept per target. Its
        // immediate body touch then adds nothing.
        Play.Touch(weapon, Play.Part(ais[1], "head"));
        Play.Touch(weapon, Play.Part(ais[1], "body"));
        Assert.Equal(hp - 20, ais[1].HP);
    }

    [Fact]
    public void HitsInARowEarnTheirPartsCoinsPlusAGrowingComboBonus()
    {
        var (player, ai) = Play.StillFight();
        // 1000 HP keeps the AI alive through all three hits, so no death cuts the streak.
        ai.HP = ai.HP_BASE = 1000;
        for (int i = 0; i < 3; i++)
        {
            Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "head"));
            Engine.Run(0.6f);
        }
        // Traced: the first head hit earns 2, the second earns 2 plus a bonus of 2, and the third
        // earns 2 plus 3, for 11 in all. This total assumes the fight starts with no coins.
        Assert.Equal(2 + (2 + 2) + (2 + 3), Data.getCoins());
        Assert.Equal("连击 x3 +3", player.comboTip.text);
        Engine.Run(2f);
        // After a 2 s pause, the body hit earns only its 1 coin with no bonus, so the streak has
        // ended.
        Play.Touch(Play.Part(player, "weaponAttack"), Play.Part(ai, "body"));
        Assert.Equal(11 + 1, Data.getCoins());
    }

    /// <summary>A revive by video: through the SDK (GaintGameManager.video) and through the ad plugin
    /// (VideoTimeLevel.onVideo); the second loss goes straight to the fail results.</summary>
    [Theory]
    [InlineData("video")]
    [InlineData("relive")]
    public void ALossOffersOneReviveByVideoThenTheFailResults(string button)
    {
        Play.Fight(0);
        kill(Play.Player);
        Play.Do("wait 2.1");
        Assert.True(Play.Shown("videoPanel"));
        Play.Do("click " + button, "wait 0.5", "click pause", "click resume");
        Assert.False(Play.Shown("videoPanel"));
        Assert.False(Play.Shown("resultPanel"));
        Assert.True(Play.Player.isAlive());
        kill(Play.Player);
        Play.Do("wait 2.1");
        Assert.False(Play.Shown("videoPanel"));
        Assert.True(Play.Shown("failBtns"));
        // Placeholder sprites are named by their Resources path, so the name shows which result
        // image was set.
        Assert.Equal("Image/Result/fail", Play.Find<GaintGameManager>().resultImg.overrideSprite.name);
    }

    [Fact]
    public void TheFightCameraZoomsOutToAtMost11AndInToAtLeast7()
    {
        var (player, ai) = Play.StillFight();
        Camera camera = Camera.main;
        player.transform.position = new Vector3(-14f, 0f);
        ai.transform.position = new Vector3(14f, 0f);
        // When 28 units apart, the fighters push the camera to its 11 cap. Four units apart, it
        // drops to its 7 floor. The two-second runs give it time to get there, and the ranges
        // allow for it stopping just short.
        Engine.Run(2f);
        Assert.InRange(camera.orthographicSize, 10.9f, 11f);
        player.transform.position = new Vector3(0f, -2f);
        ai.transform.position = new Vector3(0f, 2f);
        Engine.Run(2f);
        Assert.InRange(camera.orthographicSize, 7f, 7.1f);
    }

    /// <summary>Level 2 shows a full-screen ad before its results; a replay never lowers the unlocked level.</summary>
    [Fact]
    public void AWinUnlocksTheNextLevelAfterTheFullScreenAdAndAReplayNeverLowersIt()
    {
        Play.Fight(1);
        kill(Play.AI);
        Play.Do("wait 2.1");
        Assert.True(Play.Shown("successBtns"));
        Assert.Equal(2, OneLevelMode.getUnlockedLevel());
        // Saving a lower current level and replaying must leave the unlock at 2.
        OneLevelMode.saveLevelCurrent(0);
        Play.Do("open OneLevel_gaint");
        GaintGameManager.Instance.watchTv();
        Assert.Equal(2, OneLevelMode.getUnlockedLevel());
    }

    /// <summary>
    /// HP of 1 lets any single hit kill, whatever its damage. The blow comes from the opposite
    /// side, chosen by whether man is the player.
    /// </summary>
    static void kill(Man man)
    {
        Man other = man is ManPlayer ? Play.AI : Play.Player;
        man.HP = 1;
        Play.Touch(Play.Part(other, "weaponAttack"), Play.Part(man, "head"));
        Assert.False(man.isAlive());
    }
}
