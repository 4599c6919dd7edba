/*
 * Checks the main menu buttons: their transition, the scene load or quit 1.5 s after the click,
 * and the hover and click sounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void StartPlaysTheTransitionAndLoadsTheLevel()
    {
        Scenes.Start(0);
        string heard = Play("click Start");
        Assert.Contains("TransitionWooshReverse", heard);
        Assert.True(Find<Animator>("Transition").GetBool("Transition"));
        // At 1.4 s the menu is still loaded, and 0.1 s more brings the Main scene.
        Play("wait 1.4");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play("wait 0.1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Host.SceneIndex);
    }

    [Fact]
    public void QuitPlaysTheTransitionAndQuits()
    {
        Scenes.Start(0);
        Play("click Quit", "wait 1.4");
        Assert.True(Find<Animator>("Transition").GetBool("Transition"));
        Assert.False(Host.QuitRequested);
        Play("wait 0.1");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void HoverAndClickPlayButtonSounds()
    {
        Scenes.Start(0);
        string heard = Play("click Quit");
        Assert.Matches("MenuHover[123] MenuClick1", heard);
        // Takes the first sound name after "heard: " in the output, the hover sound, and checks
        // that its pitch lies within 0.95 to 1.05.
        Sound hover = System.Array.Find(AudioManager.Instance.sounds, s => s.name == heard.Split("heard: ")[1].Split(' ')[0]);
        Assert.InRange(hover.source.pitch, 0.95f, 1.05f);
    }
}
