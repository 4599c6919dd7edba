/*
 * Plays the level through keyboard and mouse lines and checks the pause menu, tutorial zones and
 * dialogues, scale plates, shelf strings, water barrel, rope tray friction and camera shakes. Most
 * tests use Stand to put the player beside a zone or object and then walk into it, so the
 * positions are tied to the level layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : Game
{
    [Fact]
    public void PauseStopsTimeAndTheMenuResumesRestartsAndLeaves()
    {
        Level();
        Play("hold W 0.5");
        // While paused, time stops and walking does not move the player; Resume locks the cursor
        // again.
        Assert.Contains("PauseMenu", Play("press Escape"));
        Vector3 at = Find("Player").transform.position;
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Play("hold W 0.5");
        Assert.Equal(at, Find("Player").transform.position);
        Assert.DoesNotContain("PauseMenu", Play("click Resume"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The test expects Alpha1 to open the pause menu too.
        Assert.Contains("PauseMenu", Play("press Alpha1"));
        // Restart puts the player back at (0, 1, 0) with time running, and the menu button loads
        // MainMenu after 1.1 s.
        Play("click Restart", "wait 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 1, 0), Find("Player").transform.position);
        Play("wait 0.5", "press Escape", "click MainMenuButton", "wait 1.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Level();
        Play("press Escape", "click Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TutorialZonesShowTutorialsAndDialoguesInOrder()
    {
        Level();
        PlayerTutorial tutorial = Find<PlayerTutorial>("Player");
        // Each zone lies just ahead of the spot given to Stand, so 0.5 s of walking reaches it.
        Assert.Contains("Tutorial_1", Play("hold W 1"));
        Assert.False(Find("TutorialZone_1").activeSelf);
        Stand(0, 6.5f);
        Assert.Contains("Tutorial_2", Play("hold W 0.5"));
        Stand(0, 11.5f);
        Assert.Contains("Dialogue_3_1", Play("hold W 0.5"));
        // The third dialogue advances every 2 s, and the third tutorial appears only after its
        // last line.
        string seen = Play("wait 2");
        Assert.Contains("Dialogue_3_2", seen);
        Assert.DoesNotContain("Dialogue_3_3", seen);
        seen = Play("wait 2");
        Assert.Contains("Dialogue_3_3", seen);
        Assert.DoesNotContain("Tutorial_3", seen);
        Assert.Contains("Tutorial_3", Play("wait 2"));
        Assert.Equal(3, tutorial.currentTutorialNo);
        Stand(0, 16.5f);
        Assert.Contains("Dialogue_4_1", Play("hold W 0.5"));
        Assert.Contains("Tutorial_4", Play("wait 6"));
        Stand(0, 21.5f);
        Assert.Contains("Tutorial_5", Play("hold W 0.5"));
        Assert.Equal(4, tutorial.currentTutorialNo);
        // zones run through while a dialogue plays start its fade over, and each fade ends once
        Level();
        tutorial = Find<PlayerTutorial>("Player");
        // Walking straight through all zones never shows the fourth dialogue, yet the dialogue
        // count ends at 4.
        Assert.DoesNotContain("Dialogue_4", Play("hold W 7", "wait 10"));
        Assert.Equal(4, tutorial.currentDialogueNo);
    }

    [Fact]
    public void DialogueShowsOnlyWhenItsNameMatchesAndTheLastTutorialRepeats()
    {
        Level();
        PlayerTutorial tutorial = Find<PlayerTutorial>("Player");
        tutorial.currentTutorialNo = 2;
        // The renamed dialogue no longer matches its zone, so nothing shows. With the count
        // already at 4, the next zone shows Tutorial_5 and the count stays at 4.
        Find("Dialogue_3_1").name = "Dialogue_9_1";
        Stand(0, 11.5f);
        Assert.DoesNotContain("Dialogue_", Play("hold W 0.5"));
        tutorial.currentTutorialNo = 4;
        Stand(0, 16.5f);
        Assert.Contains("Tutorial_5", Play("hold W 0.5"));
        Assert.Equal(4, tutorial.currentTutorialNo);
    }

    [Fact]
    public void MassesTiltTheScaleAndMoveItsPlates()
    {
        Level();
        ScalePlate left = Find<ScalePlate>("PlateLeft");
        Play("wait 2");
        // The left plate starts with mass 1, so it sinks, the right plate rises and the arm's x
        // angle reads above 300.
        Assert.Equal(1, left.totalMass);
        Assert.True(Find("PlateLeft").transform.position.y < -0.2f);
        Assert.True(Find("PlateRight").transform.position.y > 0);
        Assert.True(Find("Arm").transform.localEulerAngles.x > 300);
        // With the player on the right plate its total is 1, and the left plate comes back up to
        // -0.1.
        Stand(25, 9.5f, 1.2f);
        Play("wait 2");
        Assert.Equal(1, Find<ScalePlate>("PlateRight").totalMass);
        Assert.Equal(-0.1f, Find("PlateLeft").transform.position.y, 2);
    }

    [Fact]
    public void HeldObjectCountsOnlyWhileThePlayerStandsOnThePlate()
    {
        Level();
        ScalePlate left = Find<ScalePlate>("PlateLeft");
        Stand(20.6f, 9.5f, 0.9f);
        Play("wait 1");
        Assert.True(left.playerOnPlate);
        // The player adds 1 to the plate's total. Holding the cube keeps the total at 2, and
        // leaving the plate drops it to 0.
        Assert.Equal(2, left.totalMass);
        Aim(Find("Cube").transform.position);
        Play("press E", "wait 0.8");
        Assert.Equal("Cube", PickUp.objectHolding.name);
        Assert.Equal(2, left.totalMass);
        Stand(18, 9.5f);
        Assert.False(left.playerOnPlate);
        Assert.Equal(0, left.totalMass);
    }

    [Fact]
    public void CutStringsLetTheShelfHangFromTheOtherAnchorThenFall()
    {
        Level();
        Play("wait 0.5");
        Assert.Equal(1.1f, Find("Shelf").transform.position.y, 2);
        Stand(-5, 4.5f);
        Play("press E", "wait 0.8");
        Stand(-12.2f, 9);
        Aim(Find("String_left").transform.position);
        string heard = Play("press Mouse0", "wait 0.5");
        Assert.Contains("StringCut", heard);
        Assert.False(Find("String_left").activeSelf);
        Assert.Contains(Host.Objects, g => g.name == "CutParticles(Clone)");
        Play("wait 1");
        // With one string cut the shelf hangs from the other at its old height. Cutting the second
        // drops it to 0.1 with a wood impact.
        Assert.Equal(new Vector3(-9.8f, 1.1f, 12), Find("Shelf").transform.position);
        Stand(-6.5f, 4.5f);
        Play("press E", "wait 0.8");
        Stand(-9.8f, 9);
        Aim(Find("String_right").transform.position);
        heard = Play("press Mouse0", "wait 1");
        Assert.Contains("StringCut", heard);
        Assert.Contains("WoodImpact", heard);
        Assert.Equal(0.1f, Find("Shelf").transform.position.y, 2);
    }

    [Fact]
    public void WaterLiftsTheBarrelByDepthAndThePlayersTouchSplashes()
    {
        Level();
        Play("wait 3");
        Rigidbody barrel = Find<Rigidbody>("Barrel");
        // The floating barrel settles between -0.45 and -0.2 with drag 3, even after being pushed
        // deeper. Out of the water its drag goes back to 0 and its angular drag to 0.05.
        Assert.InRange(barrel.transform.position.y, -0.45f, -0.2f);
        Assert.Equal(3, barrel.drag);
        barrel.transform.position = new Vector3(-25, -0.5f, 0);
        Play("wait 3");
        Assert.InRange(barrel.transform.position.y, -0.45f, -0.2f);
        barrel.transform.position = new Vector3(-25, 1, 0);
        Play("wait 0.1");
        Assert.Equal(0, barrel.drag);
        Assert.Equal(0.05f, barrel.angularDrag);
        Play("wait 3");
        Stand(-23.4f, 0, 0.1f);
        Assert.Contains("Splash", Play("hold A 0.5"));
        Assert.True(Find<ParticleSystem>("Splash").isPlaying);
    }

    [Fact]
    public void RopeTrayChangesTheFrictionUntilThePlayerLeaves()
    {
        Level();
        CapsuleCollider capsule = Find<CapsuleCollider>("PlayerCollider");
        Stand(5, 3, 1.1f);
        // On the tray the player's capsule has friction 0.5; back at the start it has 0.2.
        Assert.Equal(0.5f, capsule.material.staticFriction);
        Stand(0, 0);
        Assert.Equal(0.2f, capsule.material.staticFriction);
        Assert.Equal(0.2f, capsule.material.dynamicFriction);
    }

    /// <summary>
    /// The camera's largest shake offset over some time.
    /// </summary>
    static float Shake(float seconds)
    {
        float most = 0;
        // Samples the camera once per 0.02 s step, seconds / Host.FrameTime times, keeping the
        // largest local offset.
        for (int i = 0; i < seconds / Host.FrameTime; i++)
        {
            Play("wait 0.02");
            most = Mathf.Max(most, Find("PlayerCam").transform.localPosition.magnitude);
        }
        return most;
    }

    [Fact]
    public void ShakesFollowTheKeyTheDistanceAndTheZone()
    {
        Level();
        Play("wait 1.5");
        Assert.Equal(0, Shake(0.2f));
        Play("press LeftShift");
        // LeftShift starts a shake that is over within 5 s.
        Assert.True(Shake(0.2f) > 0.01f);
        Play("wait 5");
        Assert.Equal(0, Shake(0.2f));
        Stand(15, 49);
        Play("wait 1");
        float far = Shake(0.5f);
        Stand(15, 42);
        Play("wait 1");
        // At z 42 the shake is more than twice as large as at z 49.
        Assert.True(Shake(0.5f) > far * 2);
        Stand(-15, 35);
        Play("wait 1");
        Assert.Equal(0, Shake(0.2f));
        // Walking into the zone at (-15, 35) shakes the camera, walking back out stops it within
        // 3.5 s, and coming back starts it again.
        Play("hold W 1", "wait 0.5");
        Assert.True(Shake(0.2f) > 0.01f);
        Play("hold S 1", "wait 3.5");
        Assert.Equal(0, Shake(0.2f));
        Play("hold W 1", "wait 0.5");
        Assert.True(Shake(0.2f) > 0.01f);
    }
}
