/*
 * Checks the barrier blocks around the core in the game scene. Two rings of eight turn in opposite
 * directions. Each player bullet takes a tenth off a block's alpha, and the tenth hit switches its
 * collider off. A repair brings a block back to full alpha with its collider on, after a flicker
 * during which hits do nothing. A block with no repair behaviour is destroyed at zero alpha
 * instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BarrierTests : GameTest
{
    [Fact]
    public void TwoRingsSpinOppositeWaysAndACoreHitRepairsEveryBlock()
    {
        Play();
        GameObject[] blocks = Object.FindObjectsOfType<BarrierBlockScript>().Select(b => b.gameObject).ToArray();
        Assert.Equal(16, blocks.Length);
        Assert.All(blocks, block => Assert.Equal(9, block.layer));
        Assert.Equal(8, blocks.Count(block => block.name == "InnerBarrier"));
        // Angles are taken before the run so each block's own turn can be measured, whatever its
        // starting angle.
        float[] before = blocks.Select(block => block.transform.eulerAngles.z).ToArray();
        Engine.Run(1);
        for (int i = 0; i < blocks.Length; i++)
            Assert.Equal(blocks[i].name == "InnerBarrier" ? 340 : 20, (blocks[i].transform.eulerAngles.z - before[i] + 360) % 360, 1);

        foreach (GameObject block in blocks) Hit(block);
        // Each block took one hit: 1 − 0.1 = 0.9.
        Assert.All(blocks, block => Assert.Equal(0.9f, Alpha(block), 3));
        // A player bullet at the origin hits the core, and that hit repairs every block at once.
        Spawn("PlayerBullet", "PlayerBullet", 0, 0);
        Engine.Run(3.1f);
        Assert.All(blocks, block => Assert.Equal(1, Alpha(block)));
    }

    [Fact]
    public void BulletsWearABlockDownAndRepairBringsItBack()
    {
        Play();
        GameObject block = Find("OuterBarrier");
        for (int i = 1; i <= 10; i++)
        {
            Hit(block);
            // After i hits the alpha is 1 − i/10, so the third hit leaves 0.7.
            Assert.Equal(1 - i / 10f, Alpha(block), 3);
            // Each bullet is used up by the block it strikes.
            Assert.Null(Find("PlayerBullet"));
        }
        Assert.False(block.GetComponent<PolygonCollider2D>().enabled);

        block.GetComponent<BarrierBlockScript>().Repair();
        // Five frames in a row are sampled. Alpha values that differ show the repair flicker.
        float[] flicker = Enumerable.Range(0, 5).Select(i => { Engine.Frame(); return Alpha(block); }).ToArray();
        Assert.True(flicker.Distinct().Count() > 1);
        Engine.Run(3);
        Assert.True(block.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(Color.white, block.GetComponent<SpriteRenderer>().color);
        Hit(block);
        // Once the repair ends, damage counts again from full alpha.
        Assert.Equal(0.9f, Alpha(block), 3);
    }

    [Fact]
    public void BlockUnderRepairTakesNoDamage()
    {
        Play();
        GameObject block = Find("OuterBarrier");
        block.GetComponent<BarrierBlockScript>().Repair();
        for (int i = 0; i < 10; i++) Hit(block);
        Assert.True(block.GetComponent<PolygonCollider2D>().enabled);
        // None of the ten hits during the repair changed alpha or turned the collider off.
        Assert.Equal(1, Alpha(block));
    }

    [Fact]
    public void BlockWithoutRepairSpinsAndGoesAtZero()
    {
        GameObject block = new GameObject { name = "Block" };
        block.AddComponent<InnerBarrierBlockScript>();
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<BoxCollider2D>();
        Engine.Run(1);
        // A standalone inner block still turns 20° in one second.
        Assert.Equal(20, block.transform.eulerAngles.z, 1);
        for (int i = 0; i < 9; i++) Hit(block);
        Assert.Equal(0.1f, Alpha(block), 3);
        Hit(block);
        // The tenth hit, at alpha 0.1, removes the block.
        Assert.Null(Find("Block"));
    }
}
