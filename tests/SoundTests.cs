/*
 * Exercises the audio manager in scene 0: lookup by name, playback on per-sound sources, setters
 * that write both the source and the Sound entry, gradual pitch and volume changes that touch only
 * the source, random playback, and a limit on how often collision clatter plays. Host.Heard
 * collects the names of played sounds, so tests clear it or check that it is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : Game
{
    /// <summary>
    /// Looked up anew on each access, so assertions always see the current entry in the manager's
    /// array.
    /// </summary>
    static Sound Click => System.Array.Find(AudioManager.Instance.sounds, s => s.name == "MenuClick1");

    [Fact]
    public void SoundsAreLookedUpByNameEachOnItsOwnSource()
    {
        Scenes.Start(0);
        AudioManager sounds = AudioManager.Instance;
        // There is one distinct AudioSource per sound, so setting one sound's volume or pitch
        // cannot change another's.
        Assert.Equal(sounds.sounds.Length, sounds.GetComponents<AudioSource>().Distinct().Count());
        sounds.Play("MenuClick1");
        Assert.True(Click.source.isPlaying);
        Assert.Equal(new[] { "MenuClick1" }, Host.Heard);
        sounds.Stop("MenuClick1");
        Assert.False(Click.source.isPlaying);
        sounds.SetVolume("MenuClick1", 0.3f);
        sounds.SetPitch("MenuClick1", 1.5f);
        sounds.SetSpatialBlend("MenuClick1", 1);
        Assert.Equal((0.3f, 1.5f, 1f), (Click.source.volume, Click.source.pitch, Click.source.spatialBlend));
        // The plain setters change both the live source and the stored Sound values.
        Assert.Equal((0.3f, 1.5f, 1f), (Click.volume, Click.pitch, Click.spatialBlend));
        sounds.SetGradualPitch("MenuClick1", 2.5f, 1);
        Play("wait 0.5");
        // Pitch moves from 1.5 to 2.5 over 1 second, and halfway through it is near 2.0, so the
        // change is expected to be roughly linear.
        Assert.InRange(Click.source.pitch, 1.9f, 2.1f);
        Play("wait 0.6");
        Assert.Equal(2.5f, Click.source.pitch);
        // The gradual change ends on exactly 2.5 on the source but leaves the stored pitch at 1.5.
        Assert.Equal(1.5f, Click.pitch);
        Host.Heard.Clear();
        sounds.PlayRandomSound(new[] { "MenuHover2" });
        sounds.PlayRandomSoundAndPitch(new[] { "MenuHover3" }, 0.9f);
        Assert.Equal(new[] { "MenuHover2", "MenuHover3" }, Host.Heard);
        // The random-pitch variant, given a single candidate, plays it and sets its source pitch
        // to the given 0.9.
        Assert.Equal(0.9f, System.Array.Find(sounds.sounds, s => s.name == "MenuHover3").source.pitch);
        AudioSource source = Click.source;
        AudioUtility.PlayRandomSoundAndPitch(source, new[] { Click.clip }, 1.2f);
        Assert.Equal(1.2f, source.pitch);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void UnknownNamesOnlyWarnAndGradualVolumeEndsOnItsTarget()
    {
        Scenes.Start(0);
        AudioManager sounds = AudioManager.Instance;
        sounds.Play("Nothing");
        sounds.SetGradualVolume("Nothing", 0, 1);
        sounds.PlayRandomSound(new string[0]);
        // Unknown names and an empty list neither throw nor play anything.
        Assert.Empty(Host.Heard);
        sounds.SetVolume("MenuClick1", 0.8f);
        sounds.SetGradualVolume("MenuClick1", 0.2f, 0.5f);
        Play("wait 0.26");
        // Going from 0.8 to 0.2 over 0.5 seconds, after 0.26 seconds the volume is near the
        // midpoint, 0.5.
        Assert.InRange(Click.source.volume, 0.45f, 0.55f);
        Play("wait 0.3");
        Assert.Equal(0.2f, Click.source.volume);
        Assert.Equal(0.8f, Click.volume);
    }

    [Fact]
    public void ClatterPlaysNineTimesAWindowThenANewWindowOpens()
    {
        Level();
        GameObject card = Find("Card");
        AudioSource audio = card.GetComponent<AudioSource>();
        Play("wait 2.1");
        // started holds every start on the source, so only the count added after this point is
        // compared.
        int before = audio.started.Count;
        for (int i = 0; i < 10; i++)
        {
            card.SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Floor"), collider = Find<Collider>("Floor") });
        }
        // Ten collisions at one instant give nine starts, and the tenth is dropped.
        Assert.Equal(before + 9, audio.started.Count);
        Play("wait 1.9");
        card.SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Floor"), collider = Find<Collider>("Floor") });
        // 1.9 seconds later the window is still full, so this hit is dropped.
        Assert.Equal(before + 9, audio.started.Count);
        Play("wait 0.2");
        card.SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Floor"), collider = Find<Collider>("Floor") });
        // After 2.1 seconds in total a new window has opened, and the hit plays.
        Assert.Equal(before + 10, audio.started.Count);
    }
}
