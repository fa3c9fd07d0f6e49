/*
 * Checks the core's behaviour. It turns toward the player and the laser follows it. It fires
 * slowly at any time, but fires rapidly only with a clear line to the player. From 3 seconds on it
 * runs extra attacks (air, mines, beam) in a fixed order. When hit, it flashes and stops until a
 * reset. Time is driven with Engine.Run and Engine.Frame, and log lines count events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>
    /// Reads the z Euler angle, which Unity reports in 0–360.
    /// </summary>
    static float Angle(GameObject gameObject) => gameObject.transform.eulerAngles.z;

    [Fact]
    public void CoreTurnsTowardThePlayerAtItsSpeedWithTheLaser()
    {
        Play();
        Find("Player").transform.position = new Vector3(2.5f, 0, 0);
        Engine.Run(1);
        // The player is to the right, so the core turns clockwise from 0. After one second it has
        // moved about 30.5° to 329–330.
        Assert.InRange(Angle(Find("Core")), 329, 330);
        Assert.Equal(Angle(Find("Core")), Angle(Find("Laser")));
        Engine.Run(2.5f);
        // After 3.5 seconds in all, the core has settled at 270°, pointing at +x.
        Assert.Equal(270, Angle(Find("Core")), 3);
    }

    [Fact]
    public void RapidFireNeedsAClearLineTheLaserAndSlowFireDoNot()
    {
        Play(ghost: false);
        Find("Player").transform.position = new Vector3(0, 4.7f, 0);
        // The player sits straight above the core at y 4.7, beyond the barrier rings.
        Engine.Run(0.4f);
        // With the barriers in the way, 0.4 s gives just one bullet from slow fire.
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        // The laser still reaches the player, about 4.7 long, and shows its hit marker.
        Assert.InRange(Find("Laser").GetComponent<SpriteRenderer>().size.y, 4.69f, 4.71f);
        Assert.True(Find("LaserHit").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(4.5f, Find("LaserHit").transform.position.y, 3);

        Play(ghost: false);
        Find("Player").transform.position = new Vector3(0, 4.7f, 0);
        foreach (BarrierBlockScript block in Object.FindObjectsOfType<BarrierBlockScript>()) block.gameObject.SetActive(false);
        Engine.Run(0.4f);
        // With every barrier block inactive, the line is clear and 0.4 s gives three bullets.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void ExtraAttacksComeInOrderFrom3Seconds()
    {
        Play();
        float start = Time.time;
        BeamScript beam = Find("Core").GetComponent<BeamScript>();
        var attacks = new List<string>();
        var rockets = new HashSet<GameObject>();
        // Sampling runs every frame for 27.5 s so each attack start is caught.
        while (Time.time < start + 27.5f)
        {
            // Values are read before the frame so that a change after it marks the start of an
            // attack.
            int beamBefore = beam.UsingBeam, minesBefore = Count("Mines attack");
            Engine.Frame();
            // HashSet.Add is true only for an object not seen before. The filter therefore keeps
            // just the bullets new in this frame.
            GameObject[] air = GameObject.FindGameObjectsWithTag("Bullet").Where(rockets.Add).ToArray();
            // Three new bullets in one frame is taken as an air attack, fanned out 45° apart.
            if (air.Length == 3)
            {
                attacks.Add("Air");
                Assert.Equal(45, (air[1].transform.eulerAngles.z - air[0].transform.eulerAngles.z + 360) % 360, 3);
                Assert.Equal(45, (air[2].transform.eulerAngles.z - air[1].transform.eulerAngles.z + 360) % 360, 3);
            }
            // A mines attack shows up as one more "Mines attack" log line.
            if (Count("Mines attack") > minesBefore) attacks.Add("Mines");
            // A beam starts when UsingBeam goes from 0 to 1.
            if (beam.UsingBeam == 1 && beamBefore == 0) attacks.Add("Beam");
            // The first attack is air, and it starts between 3 and 3.05 s.
            if (attacks.Count == 1 && air.Length == 3) Assert.InRange(Time.time - start, 3, 3.05f);
        }
        Assert.Equal(new[] { "Air", "Air", "Mines", "Beam", "Mines", "Air", "Beam", "Mines" }, attacks);
    }

    [Fact]
    public void MinesFlyToTheirTargetsThenEarlierOnesTurnOnThePlayerSlower()
    {
        Play();
        Engine.Run(9.1f);
        MineScript[] first = Object.FindObjectsOfType<MineScript>();
        // At 9.1 s the first four mines head for MineTarget1–4.
        Assert.Equal(new[] { "MineTarget1", "MineTarget2", "MineTarget3", "MineTarget4" }, first.Select(m => m.target.name));
        Engine.Run(7.3f);
        // By 16.4 s each mine has reached its target exactly.
        Assert.All(first, mine => Assert.Equal(mine.target.position, mine.transform.position));

        Engine.Run(0.2f);
        Assert.Equal(8, Object.FindObjectsOfType<MineScript>().Length);
        // By 16.6 s a second wave makes eight mines. The first four have switched to the player at
        // speed 1.5.
        Assert.All(first, mine => Assert.Equal(("Player", 1.5f), (mine.target.name, mine.speed)));
    }

    [Fact]
    public void BeamTurnsToAQuarterThenCrossedBeamsThenAWait()
    {
        Play();
        GameObject core = Find("Core");
        BeamScript beam = core.GetComponent<BeamScript>();
        // The core starts at 130° so the later check shows it turning to 90°.
        core.transform.rotation = Quaternion.AngleAxis(130, Vector3.forward);
        beam.Attack();
        float shakeEnd = beam.ShakeEndTime;
        Engine.Run(1);
        // During the shake the core stays within 0.06 of x 0.
        Assert.InRange(core.transform.position.x, -0.06f, 0.06f);
        Assert.False(core.GetComponent<CoreRotationFollow>().enabled);
        beam.Attack();
        // A second Attack during the shake leaves its end time unchanged.
        Assert.Equal(shakeEnd, beam.ShakeEndTime);

        Engine.Run(0.6f);
        Assert.Equal(90, Angle(core), 3);
        GameObject[] beams = GameObject.FindGameObjectsWithTag("WillKill");
        Assert.Equal(new[] { "Beam", "Beam" }, beams.Select(b => b.name));
        // The two beams are crossed at a right angle.
        Assert.Equal(90, Angle(beams[1]) - Angle(beams[0]), 3);

        Engine.Run(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("WillKill"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Assert.True(core.GetComponent<CoreRotationFollow>().enabled);
        // After the beam, the core waits just under one more second before the next extra attack.
        Assert.InRange(core.GetComponent<CoreScript>().ExtraAttackEndTime - Time.time, 0.9f, 1);
    }

    [Fact]
    public void HitCoreFlashesAndStopsUntilReset()
    {
        Play();
        Engine.Run(6);
        GameObject core = Find("Core");
        Spawn("PlayerBullet", "PlayerBullet", 0, 0);
        // The core is hit at 6 s and checked 0.3 s later.
        Engine.Run(0.3f);
        Color color = core.GetComponent<SpriteRenderer>().color;
        // Full red with green below 1 shows a red tint.
        Assert.True(color.r == 1 && color.g < 1);
        Assert.False(core.GetComponent<CoreScript>().enabled || core.GetComponent<BeamScript>().enabled || core.GetComponent<CoreRotationFollow>().enabled);
        Assert.False(Find("Laser").GetComponent<SpriteRenderer>().enabled || Find("LaserHit").GetComponent<SpriteRenderer>().enabled);

        Engine.Run(4);
        // 4.3 s after the hit there is still no reset.
        Assert.Equal(0, Count("Reset"));
        Engine.Run(2.5f);
        // By 6.8 s after the hit exactly one reset has run, so it comes between those times.
        Assert.Equal(1, Count("Reset"));
        Assert.True(core.GetComponent<CoreScript>().enabled && core.GetComponent<BeamScript>().enabled && core.GetComponent<CoreRotationFollow>().enabled);
        Assert.True(Find("Laser").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void SecondHitDuringRepairChangesNothing()
    {
        Play();
        SpriteRenderer core = Find("Core").GetComponent<SpriteRenderer>();
        Spawn("PlayerBullet", "PlayerBullet", 0, 0);
        Engine.Run(0.3f);
        float green = core.color.g;
        Spawn("PlayerBullet", "PlayerBullet", 0, 0);
        Engine.Run(0.1f);
        // Green keeps falling, so the second hit did not restart the flash.
        Assert.True(core.color.g < green);
    }
}
