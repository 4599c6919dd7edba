/*
 * Covers the player's camera, health and respawn: mouse look after the opening camera pan, the
 * health bar and game-over state, a checkpoint becoming the spawn, and hazard damage with its
 * grace period. HP is set directly through Health and read back after a short Play, so the scene
 * has a frame to react.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    [Fact]
    public void MouseTurnsTheViewOnlyAfterTheCameraPan()
    {
        Scenes.Start(1);
        PlayerCamera look = Find<PlayerCamera>("PlayerCam");
        Play("mouse 5 0 0.1", "hold W 0.2");
        // During the first 0.1 seconds of scene 1, neither the mouse nor W has any effect: yaw
        // stays 0 and the player does not move along z.
        Assert.Equal(0, look.yRotation);
        Assert.Equal(0, Find("Player").transform.position.z, 2);
        Play("wait 0.2", "mouse 5 0 0.1");
        // Once the pan is over, the same 5-unit horizontal mouse move turns yaw by 50 degrees, and
        // Orientation follows the camera's yaw.
        Assert.Equal(50, look.yRotation, 2);
        Assert.Equal(50, Find("Orientation").transform.eulerAngles.y, 2);
        Play("mouse 0 -20 1");
        // A 20-unit downward move ends with pitch at exactly 90, so pitch stops there instead of
        // growing further.
        Assert.Equal(90, look.xRotation);
        Play("hold W 0.5");
        Assert.Equal(Find("CameraPos").transform.position, Find("CameraHolder").transform.position);
    }

    [Fact]
    public void ZeroHpKillsThePlayerAndOpensTheGameOverMenu()
    {
        Level();
        Health.currentPlayerHP = 7;
        Play("wait 0.1");
        // 7 HP shows as a 0.7 fill, that is 7 of the 10 HP the player has after respawning.
        Assert.Equal(0.7f, Find<UnityEngine.UI.Image>("HealthBar").fillAmount, 3);
        Health.currentPlayerHP = 0;
        string status = Play("wait 0.1");
        Assert.True(Health.isDead);
        Assert.False(Find<PlayerMovement>("Player").enabled);
        Assert.Contains("GameoverMenu", status);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        // Game over pauses time and shows the cursor, confined to the window, so the menu can be
        // clicked.
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void CheckpointBecomesTheSpawnAndRespawnReturnsThere()
    {
        Level();
        Stand(0, 25);
        string heard = Play("hold W 1");
        Assert.Contains("CheckpointActivate", heard);
        Assert.Equal("Spawnpoint_1", Health.currentSpawnpoint.name);
        // The spawnpoint's collider is switched off once the checkpoint is taken.
        Assert.False(Find<Collider>("Spawnpoint_1").enabled);
        Assert.True(Find("CheckpointParticles").GetComponent<ParticleSystem>().isPlaying);
        Quill quill = Find<Quill>("Quill");
        // Damaging the boss first lets the test show that respawning restores it to maxHealth.
        quill.currentHealth = 2;
        Health.currentPlayerHP = 0;
        Play("wait 0.1", "click Respawn", "wait 1");
        Assert.Equal(new Vector3(0, 1, 28), Find("Player").transform.position);
        Assert.Equal(10, Health.currentPlayerHP);
        Assert.Equal(quill.maxHealth, quill.currentHealth);
        Assert.Equal(1, Time.timeScale);
        PlayerCamera look = Find<PlayerCamera>("PlayerCam");
        // After respawn the view starts at -10 pitch and 30 yaw, and a small upward mouse move
        // then takes pitch from there to -12 instead of starting from 0.
        Assert.Equal(-10, look.xRotation, 2);
        Assert.Equal(30, look.yRotation, 2);
        Play("mouse 0 1 0.02");
        Assert.Equal(-12, look.xRotation, 2);
        Assert.Contains("CheckpointAura", Play("wait 10"));
    }

    [Fact]
    public void ShardsAndCauldronWaterCostOneHpWithAOneSecondGrace()
    {
        Level();
        // the floor under the spawn and a landing hurt nobody
        Assert.DoesNotContain("PainVoice", Play("hold Space 0.02", "wait 1.5"));
        Assert.False(Health.isHurt);
        // Backing up from this spot walks the player into the shards.
        Stand(-3, -1.5f);
        Assert.Contains("PainVoice", Play("hold S 0.5"));
        Assert.Equal(9, Health.currentPlayerHP);
        Assert.True(Find<PlayerHurt>("Player").glassShardHurt);
        // A nonzero local camera offset shows that the hit shook the camera.
        Assert.True(Find("PlayerCam").transform.localPosition != Vector3.zero);
        Find("GlassShards").transform.position = new Vector3(-3, 0.25f, -1.2f);
        Play("hold W 0.4");
        // Walking into the moved shards within the first second does not cost another HP.
        Assert.Equal(9, Health.currentPlayerHP);
        Play("wait 1", "hold S 0.5");
        // After a further second, the next contact takes HP from 9 to 8.
        Assert.Equal(8, Health.currentPlayerHP);
    }
}
