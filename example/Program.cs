// The start: plays the host's part that Unity plays for the game (layers, screen, camera, prefabs,
// the four scenes with their fields wired, the frame loop, the player's input) on the engine
// stand-in, and runs the game from the menu on the steps given on the command line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    /// <summary>
    /// Steps: a number runs that many seconds, +Fire / -Fire presses / releases a button,
    /// Horizontal=1 sets an axis, any other word clicks the button that calls that method.
    /// </summary>
    public static void Main(string[] steps)
    {
        Start("playerprefs.txt");
        foreach (string step in steps)
        {
            if (float.TryParse(step, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else if (step[0] == '+') CrossPlatformInputManager.SetButtonDown(step.Substring(1));
            else if (step[0] == '-') CrossPlatformInputManager.SetButtonUp(step.Substring(1));
            else if (step.Contains('=')) CrossPlatformInputManager.SetAxis(step.Split('=')[0], float.Parse(step.Split('=')[1], CultureInfo.InvariantCulture));
            else Click(step);
        }
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            Console.WriteLine(label.name + ": " + label.text.Replace("\n", "\\n"));
    }

    /// <summary>Sets up the host's data and loads the menu, with PlayerPrefs kept in that file.</summary>
    public static void Start(string playerPrefsFile)
    {
        Engine.Layers[8] = "Player";
        Engine.Layers[9] = "Barriers";
        Screen.width = 540;
        Screen.height = 960;
        Bullet("CoreBullet1", 10);
        Bullet("Rocket", 5).tag = "Bullet";
        Bullet("PlayerBullet", 10).AddComponent<BulletDamage>();
        Engine.AddPrefab(Body(Make("MineA", "WillKill"), 0.3f, 0.3f)).AddComponent<MineScript>();
        Engine.AddPrefab(Body(Make("Beam"), 0.3f, 30));
        Block("BarrierInner1", 1.0f, 1.3f);
        Block("BarrierOuter1", 1.6f, 1.9f);
        Engine.Scenes["scenes/menu"] = Menu;
        Engine.Scenes["scenes/controls"] = Controls;
        Engine.Scenes["scenes/controls_from_menu"] = Controls;
        Engine.Scenes["scenes/game"] = Game;
        Engine.Start(playerPrefsFile, "scenes/menu");
    }

    /// <summary>A click on a button: calls the public method of that name on the scene's behaviour that has it.</summary>
    public static void Click(string method)
    {
        MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b =>
            b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        if (target == null) Console.WriteLine("no button " + method + " in scene " + SceneManager.GetActiveScene().name);
        else target.GetType().GetMethod(method).Invoke(target, null);
    }

    static void Menu()
    {
        Make("Menu").AddComponent<MainMenuScript>();
        Label("HighscoreText", "MMHighscoreText");
        Label("HighscoreTextShadow", "MMHighscoreText");
    }

    static void Controls() => Make("Controls").AddComponent<ControlsSceneScript>();

    static void Game()
    {
        Make("Main Camera", "MainCamera").AddComponent<Camera>().orthographicSize = 5;
        GameObject player = Body(Make("Player", "Player", 0, -3.5f), 0.4f, 0.4f), core = Body(Make("Core"), 0.8f, 0.8f);
        player.layer = 8;
        player.AddComponent<Rigidbody2D>();
        GameObject laser = Make("Laser"), laserHit = Make("LaserHit"), inner = Make("InnerBarriers"), outer = Make("OuterBarriers");
        laser.AddComponent<SpriteRenderer>().size = new Vector2(0.1f, 1);
        laserHit.AddComponent<SpriteRenderer>().enabled = false;
        inner.AddComponent<InnerBarrierScript>();
        outer.AddComponent<OuterBarrierScript>();
        for (int i = 1; i < 5; i++) Make("MineTarget" + i, "Untagged", i % 2 == 0 ? 2 : -2, i < 3 ? 3 : -2.5f);

        CoreScript coreScript = core.AddComponent<CoreScript>();
        coreScript.Laser = laser;
        coreScript.BeamHit = laserHit;
        core.AddComponent<BeamScript>();
        CoreRotationFollow follow = core.AddComponent<CoreRotationFollow>();
        follow.target = player.transform;
        follow.Laser = laser;
        CoreRepairScript repair = core.AddComponent<CoreRepairScript>();
        repair.innerBarriers = inner;
        repair.outerBarriers = outer;
        repair.Laser = laser;
        repair.LaserHit = laserHit;

        GameObject game = Make("Game");
        TimerScript timer = game.AddComponent<TimerScript>();
        timer.TimerText = Label("TimerText");
        timer.TimerTextW = Label("TimerTextW");
        GameScript gameScript = game.AddComponent<GameScript>();
        gameScript.TimerText = timer.TimerText;
        gameScript.TimerTextW = timer.TimerTextW;
        gameScript.GameOverPanel = Make("GameOverPanel");
        gameScript.GameOverPanel.SetActive(false);
        gameScript.GameOverPanelTimer = Label("GameOverPanelTimer");
        gameScript.GameOverPanelTimerW = Label("GameOverPanelTimerW");
        gameScript.GameOverPhrase1 = Label("GameOverPhrase1");
        gameScript.GameOverPhrase2 = Label("GameOverPhrase2");
        gameScript.ControlsCanvas = Make("ControlsCanvas");
        gameScript.Player = player;
        PlayerScript playerScript = player.AddComponent<PlayerScript>();
        playerScript.core = core.transform;
        playerScript.gameScript = gameScript;
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject { name = name, tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static GameObject Label(string name, string tag = "Untagged")
    {
        GameObject label = Make(name, tag);
        label.AddComponent<Text>();
        return label;
    }

    /// <summary>A sprite with a box collider of that size.</summary>
    static GameObject Body(GameObject gameObject, float width, float height)
    {
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    static GameObject Bullet(string name, float speed)
    {
        GameObject bullet = Engine.AddPrefab(Body(Make(name), 0.1f, 0.1f));
        bullet.AddComponent<BulletScript>().speed = speed;
        return bullet;
    }

    /// <summary>A ring block: a convex piece of a ring from inner to outer radius, 45 degrees around its up axis.</summary>
    static void Block(string name, float inner, float outer)
    {
        GameObject block = Engine.AddPrefab(Make(name));
        block.AddComponent<BarrierBlockScript>();
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<PolygonCollider2D>().points = new[] { Polar(inner, 67.5f), Polar(outer, 67.5f), Polar(outer, 112.5f), Polar(inner, 112.5f) };
    }

    static Vector2 Polar(float radius, float degrees) =>
        new Vector2(radius * MathF.Cos(degrees * MathF.PI / 180), radius * MathF.Sin(degrees * MathF.PI / 180));
}
