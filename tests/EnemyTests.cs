/*
 * Checks the slimes in a freshly built level. The tests cover patrol toward a waypoint, detection
 * and chase, and the attack cooldown, then hurt and death handling, the HP each slime size takes,
 * and a patrol cut down to one waypoint.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Game
{
    [Fact]
    public void SlimePatrolsThenDetectsChasesAndAttacksOncePerCooldown()
    {
        Level();
        Enemy slime = Find<Enemy>("SlimeSmall");
        float before = Vector3.Distance(slime.transform.position, slime.targetWP.position);
        Play("wait 0.5");
        Assert.True(Vector3.Distance(slime.transform.position, slime.targetWP.position) < before);
        Assert.True(slime.anim.GetBool("isWalking"));
        // Standing at (-10, 21.5) sets off the detect sound once, and the next second brings no
        // repeat.
        Assert.Contains("SlimeDetect", Stand(-10, 21.5f));
        Assert.DoesNotContain("SlimeDetect", Play("wait 1"));
        while (!slime.hasAttacked)
        {
            Play("wait 0.02");
        }
        // After the attack flag is set the hit lands within 0.4 s, and the next one comes between
        // 1.6 and 1.9 s after the flag.
        Play("wait 0.4");
        Assert.Equal(9, Health.currentPlayerHP);
        Play("wait 1.2");
        Assert.Equal(9, Health.currentPlayerHP);
        Play("wait 0.3");
        Assert.Equal(8, Health.currentPlayerHP);
    }

    [Fact]
    public void HitsStopTheSlimeUntilContinueWalkingAndDeathDropsItsCard()
    {
        Level();
        Enemy enemy = Find<Enemy>("SlimeSmall");
        EnemyAttack attack = Find<EnemyAttack>("Slime_Small");
        attack.TakeDamage(1);
        Assert.Equal("SlimeHurt", attack.GetComponent<AudioSource>().started.Last().name);
        Assert.True(enemy.anim.GetBool("isHurt"));
        // A hit stops the slime, and 0.6 s later it walks at 0.5 again.
        Assert.Equal(0, enemy.moveSpeed);
        Assert.True(attack.hitParticles.isPlaying);
        Play("wait 0.6");
        Assert.False(enemy.anim.GetBool("isHurt"));
        Assert.Equal(0.5f, enemy.moveSpeed);
        attack.TakeDamage(1);
        Assert.Equal("SlimeDeath", attack.GetComponent<AudioSource>().started.Last().name);
        Play("wait 1");
        // Within a second of the second hit the slime is gone and its particles are spawned. The
        // dropped card, with physics on, has fallen to about 0.2.
        Assert.DoesNotContain(Host.Objects, g => g.name == "Slime_Small");
        Assert.Contains(Host.Objects, g => g.name == "SlimeDeathParticles(Clone)");
        Rigidbody card = Find<Rigidbody>("SlimeCard");
        Assert.False(card.isKinematic);
        Assert.True(card.useGravity);
        Assert.Equal(0.2f, card.transform.position.y, 1);
        Assert.True(Find("PlayerCam").transform.localPosition != Vector3.zero);
    }

    [Fact]
    public void EnemyHitCostsHpBySize()
    {
        Level();
        EnemyAttack small = Find<EnemyAttack>("Slime_Small"), medium = Find<EnemyAttack>("Slime_Medium");
        // A small slime takes 1 (9 left), and a medium one takes at least 3, with HP stopping at
        // zero. The name Slime_Big takes nothing but still marks the player hurt.
        small.EnemyHit();
        Assert.Equal(9, Health.currentPlayerHP);
        Health.currentPlayerHP = 3;
        medium.EnemyHit();
        Assert.Equal(0, Health.currentPlayerHP);
        Health.currentPlayerHP = 2;
        medium.EnemyHit();
        Assert.Equal(0, Health.currentPlayerHP);
        Health.currentPlayerHP = 5;
        Health.isHurt = false;
        small.name = "Slime_Big";
        small.EnemyHit();
        Assert.Equal(5, Health.currentPlayerHP);
        Assert.True(Health.isHurt);
    }

    [Fact]
    public void OneWaypointKeepsTheSlimeOnIt()
    {
        Level();
        Transform waypoints = Find("WaypointsMedium").transform;
        // Removing children 1 and 2 leaves the first waypoint only, and Start is sent again after
        // the wait so the slime reads the shorter list.
        Object.Destroy(waypoints.GetChild(1).gameObject);
        Object.Destroy(waypoints.GetChild(2).gameObject);
        Play("wait 0.1");
        Enemy slime = Find<Enemy>("SlimeMedium");
        slime.gameObject.SendMessage("Start");
        Assert.Equal(0, slime.targetWPIndex);
        slime.transform.position = slime.targetWP.position;
        Play("wait 0.1");
        Assert.Equal(0, slime.targetWPIndex);
    }
}
