using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh on a PlayerPrefs file of its own, in the menu as the game
/// starts, and reads what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(log);
        Host.Start(prefsFile);
        Engine.Frame();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string Label(string name) => Find(name).GetComponent<Text>().text;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The game scene after its first frame. A ghost player has its collider off: nothing sees or hits it.</summary>
    protected static void Play(bool ghost = true)
    {
        Load("scenes/game");
        Find("Player").GetComponent<BoxCollider2D>().enabled = !ghost;
    }

    protected static GameObject Spawn(string prefab, string name, float x, float y, float angle = 0)
    {
        GameObject spawned = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
        spawned.name = name;
        spawned.transform.position = new Vector3(x, y, 0);
        spawned.transform.Rotate(0, 0, angle);
        return spawned;
    }

    /// <summary>One frame with a PlayerBullet put in the middle of the target.</summary>
    protected static void Hit(GameObject target)
    {
        PolygonCollider2D outline = target.GetComponent<PolygonCollider2D>();
        Vector3 middle = outline == null ? target.transform.position
            : target.transform.rotation * (Vector3)((outline.points[0] + outline.points[2]) * 0.5f);
        Spawn("PlayerBullet", "PlayerBullet", middle.x, middle.y);
        Engine.Frame();
    }

    /// <summary>Two core bullets on the player in one frame: two lethal hits together.</summary>
    protected static void Die()
    {
        Vector3 at = Find("Player").transform.position;
        Spawn("CoreBullet1", "CoreBullet", at.x, at.y).tag = "Bullet";
        Spawn("CoreBullet1", "CoreBullet", at.x, at.y).tag = "Bullet";
        Engine.Frame();
    }

    protected static float Alpha(GameObject gameObject) => gameObject.GetComponent<SpriteRenderer>().color.a;

    protected int Count(string text) => log.ToString().Split(text).Length - 1;
}
