/*
 * Checks the menu scene. Every high-score label shows the saved time, and the ads start once.
 * Start goes to the controls scene until a "seenControls" flag is saved, then straight to the
 * game. Both controls scenes set that flag, which is still there after Host.Start reopens the same
 * prefs file.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuShowsTheHighScoreOnEveryLabel()
    {
        // With a fresh prefs file the high score shows as 00:0.
        Assert.All(GameObject.FindGameObjectsWithTag("MMHighscoreText"), label => Assert.Equal("HIGHSCORE\n00:0 SEC", Label(label.name)));

        PlayerPrefs.SetFloat("highscore", 5.5f);
        Load("scenes/menu");

        GameObject[] labels = GameObject.FindGameObjectsWithTag("MMHighscoreText");
        Assert.Equal(2, labels.Length);
        Assert.All(labels, label => Assert.Equal("HIGHSCORE\n05:5 SEC", Label(label.name)));
    }

    [Fact]
    public void MenuStartsTheAds() => Assert.Equal(1, Count("Ads: initialized"));

    [Fact]
    public void StartShowsTheControlsOnFirstPlayElseTheGame()
    {
        Host.Click("StartGame");
        Engine.Frame();
        // On first play, "seenControls" is not set, so Start shows the controls.
        Assert.Equal("controls", Scene);

        PlayerPrefs.SetInt("seenControls", 1);
        Load("scenes/menu");
        Host.Click("StartGame");
        Engine.Frame();
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void ControlsButtonLoadsControlsFromMenu()
    {
        Host.Click("ShowControls");
        Engine.Frame();
        Assert.Equal("controls_from_menu", Scene);
    }

    [Theory]
    [InlineData("scenes/controls", "StartGame", "game")]
    [InlineData("scenes/controls_from_menu", "GotoMenu", "menu")]
    public void ControlsSceneSavesTheFlagThenLoads(string controls, string button, string next)
    {
        Load(controls);
        Host.Click(button);
        Engine.Frame();
        Assert.Equal(next, Scene);

        // Restarting the host on the same file shows the flag was saved to disk.
        Host.Start(prefsFile);
        Assert.Equal(1, PlayerPrefs.GetInt("seenControls"));
    }
}
