/*
 * Checks the finer rules behind the behaviours, each test starting from the freshly loaded level:
 * how text is revealed piece by piece, the hold time that selects a charged shot, a boss killed
 * outright, a timed ground-sensor disable, letting go of a wall, and hook throws that miss. Pieces
 * plays a text object until it deactivates and returns the increments it showed, so the text test
 * compares whole reveal sequences as string arrays.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: their thresholds, branches and edge cases.</summary>
public class RuleTests : LevelTest
{
    /// <summary>The pieces that a text adds to its field, one by one, until it hides.</summary>
    static List<string> Pieces(GameObject text)
    {
        TextMeshProUGUI field = text.GetComponent<TextMeshProUGUI>();
        List<string> pieces = new List<string>();
        text.SetActive(true);
        // Each frame the text differs from the last seen one, the tail beyond the old length is
        // recorded; the cap of 50 pieces ends the loop if the object never hides.
        for (string shown = ""; text.activeSelf && pieces.Count < 50; Run("1"))
            if (field.text != shown)
            {
                pieces.Add(field.text.Substring(shown.Length));
                shown = field.text;
            }
        return pieces;
    }

    [Fact]
    public void CharacterByCharacterGluesRichTextTagsToTheirNeighbours()
    {
        GameObject text = Find<BossAI>().cantRunText;
        // A rich-text tag never shows alone: an opening tag joins the character after it and a
        // closing tag the one before it, so '<b>c' and 't</b>' are single pieces; the colour tag
        // checks the same rule on a tag with an attribute.
        Assert.Equal(new[] { "Y", "o", "u", " ", "<b>c", "a", "n", "'", "t</b>", " ", "r", "u", "n" }, Pieces(text));
        text.GetComponent<TextBehavior>()._messageList[0].message = "<color=#FF0000>Hi</color>";
        Assert.Equal(new[] { "<color=#FF0000>H", "i</color>" }, Pieces(text));
    }

    [Fact]
    public void AChargeHeldOverOneAndAHalfSecondsFiresTheChargedShot()
    {
        List<string> triggers = Find<MainControl>().m_animator.triggers;
        // With the player turned left, holding C for 70 frames must give BeamN and for 80 frames
        // BeamC. The charged trail appears 91 frames after release and moves 1.3 to the left over
        // 5 frames.
        Run("1 Horizontal=-1");
        Run("70 C");
        Run("1");
        Assert.Equal("BeamN", triggers.Last());
        Run("30");
        Run("80 C");
        Run("90");
        Assert.Equal("BeamC", triggers.Last());
        Assert.Empty(Object.FindObjectsOfType<MoveTrailC>());
        Run("1");
        Transform trail = Find<MoveTrailC>().transform;
        float x = trail.position.x;
        Run("5");
        Assert.Equal(x - 1.3, trail.position.x, 3);
    }

    [Fact]
    public void ADeadBossDiesOnceAndActsNoMore()
    {
        BossAI boss = Find<BossAI>();
        // Damage equal to _maxHP kills the boss at once; over 600 frames, even with the player at
        // x = 12, died must be its only trigger and the sprite must stay unflipped.
        boss.takeDamage(boss._maxHP);
        Player.position = new Vector3(12, 0.5f, 0);
        Run("600");
        Assert.Equal(new[] { "died" }, boss._anim.triggers);
        Assert.False(boss._sr.flipX);
    }

    [Fact]
    public void ADisabledGroundSensorReportsNoGroundForItsDuration()
    {
        GroundSensor sensor = Find<GroundSensor>();
        Run("5");
        Assert.True(sensor.State());
        // Disable(0.5f) must keep State false through 24 frames and end within 26, placing 0.5
        // seconds between them.
        sensor.Disable(0.5f);
        Run("24");
        Assert.False(sensor.State());
        Run("2");
        Assert.True(sensor.State());
    }

    [Fact]
    public void LettingGoOfGrabSlidesDownTheWallAgain()
    {
        Player.position = new Vector3(-2.5f, 3, 0);
        Run("10 Horizontal=-1 Grab");
        Run("5 Horizontal=-1");
        // After grabbing, holding only left must let the velocity drop below -2 again.
        Assert.True(Velocity.y < -2);
    }

    [Fact]
    public void TheHookCatchesNoBodyOutOfReachNorEmptySpace()
    {
        DistanceJoint2D joint = Player.GetComponent<DistanceJoint2D>();
        // From x = -6 the hook aimed at the body must not attach, nor one aimed 3 above the player
        // into empty space; Aim reads the camera where it is when called.
        Player.position = new Vector3(-6, 0.5f, 0);
        Run("1");
        Run("1 G " + Aim(Find<Rigidbody2D>().transform.position));
        Assert.False(joint.enabled);
        Run("1");
        Run("1 G " + Aim(Player.position + new Vector3(0, 3, 0)));
        Assert.False(joint.enabled || Player.GetComponent<LineRenderer>().enabled);
    }
}
