/*
 * Checks the game scene outside the core. Borders just beyond the view remove bullets but not
 * mines. The timer labels, movement, firing and facing are tested. Death pauses the game once,
 * saves a higher score, counts toward an interstitial ad shown past 10, and shows the game-over
 * panel. Restart and menu buttons reset input and time scale. Tests read prefs through PlayerPrefs
 * and events through the captured log.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void BordersJustOutsideTheViewDestroyBulletsOnly()
    {
        Play();
        // The view is 5.625 wide and 10 high around the origin; each border is 4 thick.
        Assert.Equal(4.8125f, Find("RightCollider").transform.position.x, 3);
        // 5.625 / 2 + 2 = 4.8125 for the sides, and 10 / 2 + 2 = 7 for top and bottom.
        Assert.Equal(-4.8125f, Find("LeftCollider").transform.position.x, 3);
        Assert.Equal(7f, Find("TopCollider").transform.position.y, 3);
        Assert.Equal(-7f, Find("BottomCollider").transform.position.y, 3);

        // Each bullet starts just inside a side border, turned a quarter turn toward it.
        Spawn("CoreBullet1", "CoreBullet", 2.7f, 0, -90).tag = "Bullet";
        Spawn("PlayerBullet", "PlayerBullet", -2.7f, 0, 90);
        GameObject mine = Spawn("MineA", "Mine", 0, -4.9f);
        // The mine targets its own transform, so it stays put over the bottom border.
        mine.GetComponent<MineScript>().target = mine.transform;
        Engine.Run(0.3f);

        Assert.Null(Find("CoreBullet"));
        Assert.Null(Find("PlayerBullet"));
        Assert.NotNull(Find("Mine"));
    }

    [Fact]
    public void TimerCountsGameTimeOnBothLabels()
    {
        Play();
        Engine.Run(5.5f);
        Assert.InRange(Find("Game").GetComponent<TimerScript>().Survived, 5.5f, 5.6f);
        Assert.Equal("05:5", Label("TimerText"));
        Assert.Equal("05:5", Label("TimerTextW"));
    }

    [Fact]
    public void PlayerMovesFacesTheCoreFiresAndDies()
    {
        Play(ghost: false);
        Transform player = Find("Player").transform;
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Engine.Run(0.5f);
        // Half a second at full left moves about 1.5 units.
        Assert.InRange(player.position.x, -1.55f, -1.4f);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetButtonDown("Boost");
        Engine.Run(0.5f);
        // With boost, half a second moves from about −1.5 to about 1.4, nearly twice the plain
        // pace.
        Assert.InRange(player.position.x, 1.3f, 1.5f);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Engine.Frame();

        // The core is at the origin, so the direction to it is minus the player position,
        // normalised.
        Vector2 toCore = ((Vector2)player.position * -1).normalized;
        Assert.Equal(toCore.x, player.up.x, 3);
        Assert.Equal(toCore.y, player.up.y, 3);

        CrossPlatformInputManager.SetButtonDown("Fire");
        Engine.Frame();
        GameObject bullet = Find("PlayerBullet");
        Assert.NotNull(bullet.GetComponent<BulletDamage>());
        float distance = Vector2.Distance(bullet.transform.position, Find("Core").transform.position);
        Engine.Frame();
        // The bullet closes 0.2 units on the core each frame.
        Assert.Equal(distance - 0.2f, Vector2.Distance(bullet.transform.position, Find("Core").transform.position), 3);

        Spawn("MineA", "Mine", player.position.x, player.position.y).GetComponent<MineScript>().target = player;
        Engine.Frame();
        // A mine reaching the player ends the game once.
        Assert.Equal(1, Count("GAME OVER"));
    }

    [Fact]
    public void GameOverOnceSavesTheScoreAndShowsThePanel()
    {
        Play(ghost: false);
        Engine.Run(1);
        Die();

        // A time scale of 0 pauses the game.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Count("GAME OVER"));
        Assert.Equal(Find("Game").GetComponent<TimerScript>().Survived, PlayerPrefs.GetFloat("highscore"));
        // The ad counter goes from 0 to 1. That is below the threshold, so no interstitial is
        // shown.
        Assert.Equal(1, PlayerPrefs.GetInt("adcounter"));
        Assert.Equal(0, Count("Ads: interstitial"));
        Assert.Equal(Label("TimerText"), Label("GameOverPanelTimer"));
        Assert.Equal(Label("TimerTextW"), Label("GameOverPanelTimerW"));
        // Both phrase labels show the same text, ending in "!".
        Assert.EndsWith("!", Label("GameOverPhrase1"));
        Assert.Equal(Label("GameOverPhrase1"), Label("GameOverPhrase2"));
        Assert.Null(Find("ControlsCanvas"));
        Assert.NotNull(Find("GameOverPanel"));
    }

    [Fact]
    public void ShorterTimeLeavesTheHighScore()
    {
        PlayerPrefs.SetFloat("highscore", 100);
        Play(ghost: false);
        Die();
        // A survival time below the saved 100 leaves the high score as it is.
        Assert.Equal(100, PlayerPrefs.GetFloat("highscore"));
    }

    [Fact]
    public void CounterPast10ShowsTheLoadedAdAndStartsAgain()
    {
        PlayerPrefs.SetInt("adcounter", 11);
        Play(ghost: false);
        Die();
        Assert.Equal(1, Count("Ads: interstitial YOUR_AD_UNIT_ID shown"));
        // Starting from 11, the counter is past 10, so the loaded ad is shown and the count goes
        // back to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("adcounter"));
    }

    [Fact]
    public void RestartReleasesTheControlsAndReloadsTheGame()
    {
        Play(ghost: false);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetButtonDown("Boost");
        CrossPlatformInputManager.SetButtonDown("Fire");
        Engine.Frame();
        Die();
        GameObject player = Find("Player");

        // Restart releases the held buttons, stops the player, shows the controls and sets time
        // scale back to 1 at once. The scene reload comes on the next frame.
        Host.Click("Restart");
        Assert.False(CrossPlatformInputManager.GetButton("Boost"));
        Assert.False(CrossPlatformInputManager.GetButton("Fire"));
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.NotNull(Find("ControlsCanvas"));
        Assert.Equal(1, Time.timeScale);

        Engine.Frame();
        Assert.Equal("game", Scene);
        // A different Player object shows that the scene was reloaded.
        Assert.NotSame(player, Find("Player"));
    }

    [Fact]
    public void MenuShowsTheNewHighScore()
    {
        Play(ghost: false);
        Engine.Run(1);
        Die();
        string time = Label("TimerText");

        Host.Click("GotoMenu");
        Engine.Frame();
        Assert.Equal("menu", Scene);
        Assert.Equal(1, Time.timeScale);
        // The new best time appears on the menu as "HIGHSCORE\n" + time + " SEC".
        Assert.Equal("HIGHSCORE\n" + time + " SEC", Label(GameObject.FindGameObjectsWithTag("MMHighscoreText").First().name));
    }
}
