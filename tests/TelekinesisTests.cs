/*
 * Tests lifting, holding, rotating, dropping and throwing objects by telekinesis, and what thrown
 * objects then do: a card snapping into its holder, glass and shards hurting enemies, and shards
 * noticing the cube. Each test stands the player near an object, aims, presses E to pull it, and
 * waits about 0.8 seconds for it to reach HoldPos before acting. PickUp exposes the held object,
 * and Loop reads the hold loop's sound entry.
 */
using UnityEngine;
using Xunit;

public class TelekinesisTests : Game
{
    /// <summary>
    /// The name is spelled as the sound entry is named, so it must match exactly.
    /// </summary>
    static Sound Loop => System.Array.Find(AudioManager.Instance.sounds, s => s.name == "TelekenesisHoldLoop");

    [Fact]
    public void AimLiftHoldRotateAndDrop()
    {
        Level();
        Stand(-5, 4.5f);
        // Looking at the card from here shows the hover text, lights the card and adds a trail
        // clone as the card's first child.
        Assert.Contains("HoverText", Play("wait 0.1"));
        Assert.True(Find<Light>("Card").enabled);
        Assert.Equal("TelekinesisTrail(Clone)", Find("Card").transform.GetChild(0).name);
        Assert.Contains("TelekenesisStart", Play("press E"));
        Assert.True(Find<Animator>("Wand").GetBool("telekinesisOn"));
        Assert.True(Loop.source.isPlaying);
        Play("wait 0.8");
        // The pull shakes the camera, moving it off its zero local position.
        Assert.True(Find("PlayerCam").transform.localPosition != Vector3.zero);
        Assert.Equal("Card", PickUp.objectHolding.name);
        Assert.Equal(Find("HoldPos").transform, Find("Card").transform.parent);
        Assert.Equal(Scenes.HoldLayer, Find("Card").layer);
        // While the object is held, the loop plays at a raised pitch in the 1.5 to 1.8 band.
        Assert.InRange(Loop.source.pitch, 1.5f, 1.8f);
        Play("wait 1.1");
        // By 1.9 seconds after the press, the loop has faded to 0.05.
        Assert.Equal(0.05f, Loop.source.volume, 3);
        // Holding R while the mouse moves turns the card, not the view, so yaw stays at 0.
        Play("hold R 0.2 5 0");
        Assert.Equal(0, PickUp.GetComponent<PlayerCamera>().yRotation);
        Assert.True(Find("Card").transform.rotation.eulerAngles != Vector3.zero);
        Play("wait 0.1", "press E");
        Assert.Null(PickUp.objectHolding);
        Assert.True(Find<Collider>("Card").enabled);
        Assert.False(Loop.source.isPlaying);
        // Dropping restores horizontal sensitivity to 100.
        Assert.Equal(100, PickUp.GetComponent<PlayerCamera>().senX);
        Play("wait 1");
        // With its collider back on, the card falls below height 1 within a second.
        Assert.True(Find("Card").transform.position.y < 1);
        // the next pickup's loop starts loud again, and R tapped in the pull keeps E from dropping it
        Stand(-5, 9.5f);
        Aim(Find("Card").transform.position);
        Play("press E", "press R", "wait 0.04");
        // Loop volume starts at 1 for the new pull, not at the 0.05 the last hold faded to.
        Assert.Equal(1, Loop.source.volume);
        Play("press E", "wait 1.8");
        // The second E came after R was tapped during the pull, and the card is still held.
        Assert.Equal(Find("HoldPos").transform, Find("Card").transform.parent);
        Assert.Equal(0.05f, Loop.source.volume, 3);
    }

    [Fact]
    public void LeftButtonThrowsTowardTheAimedPoint()
    {
        Level();
        Stand(-3.5f, 4.5f);
        Play("press E", "wait 0.8");
        Stand(4, 45);
        Aim(new Vector3(8, 1.6f, 45));
        string heard = Play("wait 1", "press Mouse0", "wait 0.02");
        // One of three numbered throw sounds plays.
        Assert.Matches("TelekenesisThrow[123]", heard);
        Assert.True(Find<ParticleSystem>("ThrowStreaks").isPlaying);
        Assert.True(Find("PlayerCam").transform.localPosition.magnitude > 0.01f);
        // Thrown toward a point 4 units along +x, the glass moves faster than 25 along x.
        Assert.True(Find<Rigidbody>("Glass").velocity.x > 25);
        Assert.Null(PickUp.objectHolding);
        Assert.False(Loop.source.isPlaying);
        Play("wait 2");
        Assert.Equal(0, Find<Rigidbody>("Glass").velocity.magnitude, 1);
        // Two seconds later it rests near (7.75, 0.25, 45), just short of the aimed x of 8.
        Assert.True((new Vector3(7.75f, 0.25f, 45) - Find("Glass").transform.position).magnitude < 0.05f);
        // thrown at the barrier right ahead, it leaves from the camera and lands before the barrier
        Aim(Find("Glass").transform.position);
        Play("press E", "wait 0.8");
        Stand(0, 39.7f);
        Aim(new Vector3(0, 1.6f, 30));
        Play("wait 0.5", "press Mouse0", "wait 1");
        // Starting at z 39.7 and aimed toward z 30, the glass may end at most 0.7 units forward.
        Assert.InRange(Find("Glass").transform.position.z, 39, 39.7f);
    }

    [Fact]
    public void ThrownCardSnapsIntoTheHolder()
    {
        Level();
        Stand(-5, 4.5f);
        Play("press E", "wait 0.8");
        string heard = Play("press Mouse0", "wait 0.5");
        GameObject card = Find("Card");
        Assert.Contains("CardChuck", heard);
        // The card ends up parented to the holder, at exactly the holder's position.
        Assert.Equal(Find("CardHolder").transform, card.transform.parent);
        Assert.Equal(Find("CardHolder").transform.position, card.transform.position);
        Assert.True(card.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(10, card.layer);
        // The card's body is kinematic, so physics no longer moves it, and the holder's collider
        // is switched off.
        Assert.False(Find<Collider>("CardHolder").enabled);
    }

    [Fact]
    public void ShardsArmedByTheFloorHurtTheBoss()
    {
        Level();
        Stand(-6.5f, 4.5f);
        Play("press E", "wait 0.8");
        Aim(new Vector3(-6.5f, 0, 3.5f));
        Play("press Mouse0", "wait 1");
        PlayerGlass shards = Find<PlayerGlass>("GlassShards");
        // After the glass is thrown at the floor, the shards have neither flag set.
        Assert.False(shards.hasCollided);
        Assert.False(shards.glassShardPickup);
        Aim(shards.transform.position);
        Play("press E", "wait 0.8");
        // Lifting the shards sets glassShardPickup.
        Assert.True(shards.glassShardPickup);
        Stand(0, 46);
        Aim(Find("Quill").transform.position);
        Play("press Mouse0", "wait 0.5");
        // Thrown from (0, 46) at the boss, the shards bring its health down to 4.
        Assert.Equal(4, Find<Quill>("Quill").currentHealth);
    }

    [Fact]
    public void ThrownGlassHurtsTheFirstSlimeItHits()
    {
        Level();
        Stand(-3.5f, 4.5f);
        Play("press E", "wait 0.8");
        Stand(-10, 20);
        // The slime is moved onto the throw path, 3.5 units ahead of the player along z.
        Find("SlimeSmall").transform.position = new Vector3(-10, 1, 23.5f);
        Aim(Find("Slime_Small").transform.position);
        Play("press Mouse0", "wait 0.5");
        // One hit leaves the slime at health 1 and marks the glass as collided.
        Assert.Equal(1, Find<Enemy>("SlimeSmall").health);
        Assert.True(Find<GlassEffects>("Glass").hasCollided);
    }

    [Fact]
    public void ShardsOnTheCubeAreOnBlockUntilTheyLeaveIt()
    {
        Level();
        GameObject shards = Find("GlassShards");
        shards.transform.position = Find("Cube").transform.position + new Vector3(0, 0.6f, 0);
        Play("wait 0.5");
        // Resting 0.6 units above the cube's centre, the shards report onBlock after half a
        // second.
        Assert.True(shards.GetComponent<PlayerGlass>().onBlock);
        shards.transform.position = new Vector3(0, 3, -5);
        Play("wait 0.1");
        // Once moved away, the shards clear the flag within 0.1 seconds.
        Assert.False(shards.GetComponent<PlayerGlass>().onBlock);
    }
}
