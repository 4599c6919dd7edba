/*
 * Drives the player with scripted input in a loaded level and checks position, the sound names in
 * the string Play returns, grip on a ramp, and fall damage. Each test calls Level first, and most
 * then call Stand to place the player before any input is played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MovementTests : Game
{
    [Fact]
    public void KeysWalkJumpStepAndLand()
    {
        Level();
        string walk = Play("hold W 1");
        Assert.True(Find("Player").transform.position.z > 3);
        // Holding W for one second must produce footstep names alternating in this order, so the
        // walk cycle is checked as well as the distance.
        Assert.Matches("StepLeft StepRight StepLeft", walk);
        Play("mouse 4.5 0 0.1", "hold D 0.5");
        Assert.True(Find("Player").transform.position.x > 0.5f);
        Assert.Contains("Jump", Play("hold Space 0.02", "wait 0.1"));
        Assert.True(Find("Player").transform.position.y > 1.2f);
        Assert.Contains("Land", Play("wait 1"));
        // One second after the jump the player is back at height 1, checked to two decimals.
        Assert.Equal(1, Find("Player").transform.position.y, 2);
    }

    [Fact]
    public void RampHoldsThePlayerAndCapsItsSpeedAfterAJump()
    {
        Level();
        Stand(10, 11, 2.7f);
        Assert.Contains("Land", Play("hold Space 0.02", "wait 2"));
        Vector3 still = Find("Player").transform.position;
        Play("wait 1");
        // Standing still on the ramp for a second may drift less than 0.02 units, so the slope
        // must not slide the player down.
        Assert.True((Find("Player").transform.position - still).magnitude < 0.02f);
        Play("hold S 1");
        Vector3 v = Find<Rigidbody>("Player").velocity;
        // Only horizontal speed is measured, so motion along the slope's height does not count
        // toward the 2.9 to 3.3 band.
        Assert.InRange(new Vector3(v.x, 0, v.z).magnitude, 2.9f, 3.3f);
        Assert.True(Find<PlayerMovement>("Player").isGrounded);
    }

    [Fact]
    public void FallingPastTheThresholdCostsThreeHpAUnit()
    {
        Level();
        Stand(10, 17, 3);
        Play("hold W 1", "wait 1");
        // Starting from 10 HP, the walk off the ledge leaves 7, a loss of 3.
        Assert.Equal(7, Health.currentPlayerHP);
        Assert.True(Health.isHurt);
        // a small jump after it is charged only for its own fall
        Play("hold Space 0.02", "wait 1.5");
        Assert.Equal(7, Health.currentPlayerHP);
    }

    [Fact]
    public void FallNotPastTheThresholdCostsNothing()
    {
        Level();
        // With the threshold raised to 6.2, the same fall from the same spot costs nothing and HP
        // stays at 10.
        Find<PlayerMovement>("Player").fallThresholdVelocity = 6.2f;
        Stand(10, 17, 3);
        Play("hold W 1", "wait 1");
        Assert.Equal(10, Health.currentPlayerHP);
    }
}
