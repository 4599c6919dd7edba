/*
 * Drives the boss fight through a level built by Game. The player walks into the arena trigger,
 * and the tests then poll the boss animator's state and time the charge step by step. They also
 * check that stab and charge hits take the player's HP down to zero and no further.
 */
using UnityEngine;
using Xunit;

public class BossTests : Game
{
    static Quill Boss => Find<Quill>("Quill");

    /// <summary>
    /// Starts the level with the given seed, places the player at z 39 and walks forward 0.3 s so
    /// that the arena trigger is entered.
    /// </summary>
    static void EnterTheArena(int seed)
    {
        Level(seed);
        Stand(0, 39);
        Play("hold W 0.3");
    }

    /// <summary>
    /// Steps 0.02 s at a time until the animator's state integer equals the one asked for.
    /// </summary>
    static void WaitForState(int state)
    {
        while (Boss.anim.GetInteger("state") != state)
        {
            Play("wait 0.02");
        }
    }

    [Fact]
    public void BattleStartsAtTheTriggerAndTheBossChasesStabsAndDies()
    {
        EnterTheArena(1);
        Assert.True(Boss.inBattle);
        Assert.True(Find("BossBar").activeSelf);
        Assert.True(Find("Barrier").activeSelf);
        Assert.False(Find("BossTrigger").activeSelf);
        Play("wait 1");
        Assert.True(Boss.transform.position.z < 49);
        WaitForState(1);
        Play("wait 0.4");
        Assert.Equal(9, Health.currentPlayerHP);
        Boss.TakeDamage(1);
        Play("wait 0.1");
        // One damage leaves the bar at 0.8, so the four given next empty it: five in all.
        Assert.Equal(0.8f, Find<UnityEngine.UI.Image>("BossHP").fillAmount, 3);
        Boss.TakeDamage(4);
        Assert.False(Boss.inBattle);
        Assert.False(Find("BossBar").activeSelf);
        Assert.False(Find("Barrier").activeSelf);
        Assert.True(Find("DeathVFX").activeSelf);
        Assert.Contains("GameendMenu", Play("wait 1.6"));
        Assert.Equal(0, Time.timeScale);
        Play("wait 1");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ChargeMovesAtChargeSpeedAndSlowsOncePerFrameThenTheTipHits()
    {
        EnterTheArena(4);
        WaitForState(2);
        Assert.True(Find("ChargeVFX").activeSelf);
        WaitForState(3);
        Vector3 before = Boss.transform.position;
        Play("wait 0.02");
        // In the charging state the boss covers 0.04 per 0.02 s step.
        Assert.Equal(0.04f, Vector3.Distance(before, Boss.transform.position), 3);
        before = Boss.transform.position;
        Play("wait 0.02");
        Assert.Equal(0.04f, Vector3.Distance(before, Boss.transform.position), 3);
        while (!Boss.slowingDown)
        {
            Play("wait 0.02");
        }
        float speed = Boss.moveSpeed;
        Play("wait 0.02");
        // Once it is slowing down, each step multiplies the speed by 0.95.
        Assert.Equal(speed * 0.95f, Boss.moveSpeed, 4);
        Play("wait 0.6");
        Assert.Equal(7, Health.currentPlayerHP);
    }

    [Fact]
    public void StabAndChargeHitsClampHpAtZero()
    {
        Level();
        QuillAnimation model = Find<QuillAnimation>("QuillModel");
        Health.currentPlayerHP = 1;
        model.StabHit();
        Assert.Equal(0, Health.currentPlayerHP);
        model.StabHit();
        Assert.Equal(0, Health.currentPlayerHP);
        Health.currentPlayerHP = 3;
        Boss.ChargeHit();
        Assert.Equal(0, Health.currentPlayerHP);
        Health.currentPlayerHP = 2;
        Boss.ChargeHit();
        Assert.Equal(0, Health.currentPlayerHP);
    }
}
