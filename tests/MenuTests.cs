using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_MenuShowsTheHighScoreOnEveryLabel()
    {
        Assert.All(GameObject.FindGameObjectsWithTag("MMHighscoreText"), label => Assert.Equal("HIGHSCORE\n00:0 SEC", Label(label.name)));

        PlayerPrefs.SetFloat("highscore", 5.5f);
        Load("scenes/menu");

        GameObject[] labels = GameObject.FindGameObjectsWithTag("MMHighscoreText");
        Assert.Equal(2, labels.Length);
        Assert.All(labels, label => Assert.Equal("HIGHSCORE\n05:5 SEC", Label(label.name)));
    }

    [Fact]
    public void J2_MenuStartsTheAds() => Assert.Equal(1, Count("Ads: initialized"));

    [Fact]
    public void J3_StartShowsTheControlsOnFirstPlayElseTheGame()
    {
        Host.Click("StartGame");
        Engine.Frame();
        Assert.Equal("controls", Scene);

        PlayerPrefs.SetInt("seenControls", 1);
        Load("scenes/menu");
        Host.Click("StartGame");
        Engine.Frame();
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void J4_ControlsButtonLoadsControlsFromMenu()
    {
        Host.Click("ShowControls");
        Engine.Frame();
        Assert.Equal("controls_from_menu", Scene);
    }

    [Theory]
    [InlineData("scenes/controls", "StartGame", "game")]
    [InlineData("scenes/controls_from_menu", "GotoMenu", "menu")]
    public void J5_ControlsSceneSavesTheFlagThenLoads(string controls, string button, string next)
    {
        Load(controls);
        Host.Click(button);
        Engine.Frame();
        Assert.Equal(next, Scene);

        Host.Start(prefsFile);
        Assert.Equal(1, PlayerPrefs.GetInt("seenControls"));
    }
}
