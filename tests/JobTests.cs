/*
 * Drives the level through input lines and checks what a player would see: velocities, positions,
 * Animator triggers, text and fader values, and the scene-load counter Program.loads. Each test
 * starts from the freshly loaded level that LevelTest's constructor prepares, then alternates Run
 * calls, which advance the game, with assertions on objects reached through Find. Expected numbers
 * are built from Engine.Step and the Fall constant, so they follow whatever step length Engine
 * uses. Fire spawns boss shockwaves directly, so the wave test does not depend on when the boss
 * attacks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of JOBS.md, asserting what a user sees.</summary>
public class JobTests : LevelTest
{
    /// <summary>
    /// Speed lost to gravity in one step, 9.81 times 3 times Engine.Step; an expected 7.5 - Fall is
    /// an upward velocity of 7.5 read one step after it was set.
    /// </summary>
    const float Fall = 9.81f * 3 * Engine.Step;

    [Fact]
    public void RunSprintDashAndFaceTheWayOfTravel()
    {
        // Walking, sprinting with LeftShift and dashing with LeftControl are expected to give 3, 6
        // and 13 units per second; the dash goes left, so localScale.x must turn negative.
        Run("5 Horizontal=1");
        Assert.Equal(3, Velocity.x, 3);
        Run("5 Horizontal=1 LeftShift");
        Assert.Equal(6, Velocity.x, 3);
        Run("5 Horizontal=-1 LeftControl");
        Assert.Equal(-13, Velocity.x, 3);
        Assert.True(Player.localScale.x < 0);
    }

    [Fact]
    public void JumpOnTheGroundAndOnceMoreInTheAir()
    {
        // Velocity is read one frame after each press, hence 7.5 less one Fall. A press 10 frames
        // into the air must launch again, but one 5 frames later must not, leaving only the
        // falling speed. After 60 more frames a press must work again.
        Run("1 Jump");
        Run("1");
        Assert.Equal(7.5 - Fall, Velocity.y, 3);
        Run("10");
        Run("1 Jump");
        Run("1");
        Assert.Equal(7.5 - Fall, Velocity.y, 3);
        Run("5");
        Run("1 Jump");
        Run("1");
        Assert.True(Velocity.y < 7.5 - 5 * Fall);
        Run("60");
        Run("1 Jump");
        Run("1");
        Assert.Equal(7.5 - Fall, Velocity.y, 3);
    }

    [Fact]
    public void SlideDownClingToAndJumpOffAWall()
    {
        // At x = -2.5 pushing left, the expected -2 - Fall is a slide speed of 2 plus one step of
        // gravity. With Grab held the height must not change over 20 frames, and Grab with Jump
        // must throw the player off at 7.5 in both x and y.
        Player.position = new Vector3(-2.5f, 3, 0);
        Run("5 Horizontal=-1");
        Assert.Equal(-2 - Fall, Velocity.y, 3);
        Run("5 Horizontal=-1 Grab");
        float y = Player.position.y;
        Run("20 Horizontal=-1 Grab");
        Assert.Equal(y, Player.position.y, 3);
        Run("1 Grab Jump");
        Run("1 Grab");
        Assert.Equal(7.5, Velocity.x, 3);
        Assert.Equal(7.5 - Fall, Velocity.y, 3);
    }

    [Fact]
    public void FlyUpAndDownWithoutFalling()
    {
        // F is pressed twice: after the first, Vertical=1 must lift the player above 1.7, idle
        // frames must hold the height within 0.3, and Vertical=-1 must lower it by more than 0.8;
        // after the second, the player must fall faster than 4 units per second within 3 frames.
        Run("1 F");
        Run("30 Vertical=1");
        float top = Player.position.y;
        Assert.True(top > 1.7);
        Run("20");
        Assert.True(Velocity.y > -Fall - 0.01 && Player.position.y > top - 0.3);
        Run("10 Vertical=-1");
        Assert.True(Player.position.y < top - 0.8);
        Run("1 F");
        Run("3");
        Assert.True(Velocity.y < -4);
    }

    [Fact]
    public void MeleeOnlyOncePerCooldown()
    {
        List<string> triggers = Find<MainControl>().m_animator.triggers;
        Run("1 Fire1");
        Run("5");
        Run("1 Fire1");
        Assert.Equal(1, triggers.Count(t => t == "Melee"));
        Run("25");
        Run("1 Fire1");
        Assert.Equal(2, triggers.Count(t => t == "Melee"));
    }

    [Fact]
    public void ShotsFlyTheWayThePlayerFacesAndHurtTheBoss()
    {
        // No trail exists 75 frames after the tap of C, but one does a frame later, and it moves 1
        // unit to the right over 5 frames.
        BossAI boss = Find<BossAI>();
        Run("1 C");
        Run("75");
        Assert.Empty(Object.FindObjectsOfType<MoveTrailN>());
        Run("1");
        Transform trail = Find<MoveTrailN>().transform;
        float x = trail.position.x;
        Run("5");
        Assert.Equal(x + 1, trail.position.x, 3);
        Run("50");
        // _currentHP is private, so reflection reads it; 45 is the value expected after this one
        // hit.
        Assert.Equal(45, typeof(BossAI).GetField("_currentHP", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(boss));
        // Each round holds C for 80 frames and waits 150; after two rounds the boss must not have
        // died, after the third it must.
        Run("80 C");
        Run("150");
        Run("80 C");
        Run("150");
        Assert.DoesNotContain("died", boss._anim.triggers);
        Run("80 C");
        Run("150");
        Assert.Contains("died", boss._anim.triggers);
    }

    [Fact]
    public void GrappleTiesThePlayerToABodyAndReelsItIn()
    {
        // Find returns the first Rigidbody2D, expected to be the body named GrappleTarget; Aim
        // turns its position into a mouse line so G throws the hook there. Holding G for 20 frames
        // must bring the player more than 0.5 closer, and a frame without G must disable both
        // joint and rope.
        Vector3 target = Find<Rigidbody2D>().transform.position;
        DistanceJoint2D joint = Player.GetComponent<DistanceJoint2D>();
        LineRenderer rope = Player.GetComponent<LineRenderer>();
        Run("1 G " + Aim(target));
        Assert.True(joint.enabled && rope.enabled);
        Assert.Equal("GrappleTarget", joint.connectedBody.name);
        float far = Vector3.Distance(Player.position, target);
        Run("20 G");
        Assert.True(Vector3.Distance(Player.position, target) < far - 0.5);
        Run("1");
        Assert.False(joint.enabled || rope.enabled);
    }

    [Fact]
    public void CameraFollowsAtThePlayersSpeed()
    {
        Transform view = Camera.main.transform;
        Run("30");
        Vector3 before = view.position;
        Player.position = new Vector3(before.x + 0.5f, Player.position.y, 0);
        Run("1");
        // With the player 0.5 ahead the camera moves 6 * 0.8 units per second for one step, with 3
        // ahead the full 6, so its speed depends on the gap; z stays at -10.
        Assert.Equal(6 * 0.8 * Engine.Step, view.position.x - before.x, 4);
        before = view.position;
        Player.position = new Vector3(before.x + 3, Player.position.y, 0);
        Run("1");
        Assert.Equal(6 * Engine.Step, view.position.x - before.x, 4);
        Assert.Equal(-10, view.position.z);
    }

    [Fact]
    public void BossFacesThePlayerAndAttacksAfterEachDelay()
    {
        BossAI boss = Find<BossAI>();
        Assert.False(boss._sr.flipX);
        Run("255");
        // After 255 frames exactly one attack is expected, and its paired taunt (Smash with
        // dieText, Shoot with killYouText, anything else with cantRunText) must be active. The
        // second attack comes between frames 541 and 560, and moving the player to x = 12 must
        // flip the sprite.
        string attack = Assert.Single(boss._anim.triggers);
        GameObject taunt = attack == "Smash" ? boss.dieText : attack == "Shoot" ? boss.killYouText : boss.cantRunText;
        Assert.True(taunt.activeSelf);
        Run("30");
        Assert.NotEmpty(Object.FindObjectsOfType<Shockwave>());
        Run("255");
        Assert.Single(boss._anim.triggers);
        Run("20");
        Assert.Equal(2, boss._anim.triggers.Count);
        Player.position = new Vector3(12, 0.5f, 0);
        Run("1");
        Assert.True(boss._sr.flipX);
    }

    [Fact]
    public void WavesHurtThePlayerAndDeathRestartsTheLevel()
    {
        BossAI boss = Find<BossAI>();
        // A rise of Program.loads by one means the level was reloaded. A wave at x = -6 starts
        // slower than 4 units per second, moves at exactly 4 after about 40 frames and is gone
        // within 8 more.
        int loads = Program.loads;
        Shockwave wave = Fire(boss, -6);
        Run("1");
        Vector3 start = wave.transform.position;
        Run("1");
        Assert.True(start.x - wave.transform.position.x < 4 * Engine.Step);
        Run("40");
        start = wave.transform.position;
        Run("1");
        Assert.Equal(-4 * Engine.Step, wave.transform.position.x - start.x, 4);
        Run("8");
        // A destroyed object converts to false, as Unity objects do.
        Assert.False(wave);
        // Three waves at x = 1.5 must each be destroyed within 40 frames, and after the third the
        // level must have reloaded once.
        for (int hit = 0; hit < 3; hit++)
        {
            wave = Fire(boss, 1.5f);
            Run("40");
            Assert.False(wave);
        }
        Assert.Equal(loads + 1, Program.loads);
    }

    /// <summary>
    /// Spawns the boss's shockwave at height 0.5 and calls shootImpact with -1; the test above
    /// expects such waves to travel toward negative x.
    /// </summary>
    static Shockwave Fire(BossAI boss, float x)
    {
        Shockwave wave = Object.Instantiate(boss._shockwave, new Vector3(x, 0.5f, 0), Quaternion.identity).GetComponent<Shockwave>();
        wave.shootImpact(-1);
        return wave;
    }

    [Fact]
    public void EnemyTurnsAtAWallAndALedgeAndHearsItsChild()
    {
        Transform enemy = Find<EnemyBehaviour>().transform;
        List<float> turns = new List<float>();
        // One frame per pass, at most 500: each change of localScale.x from the last seen value,
        // starting at 1, records the enemy's x. The first turn is expected between 18 and 18.5,
        // the second between 12 and 12.7.
        for (float facing = 1, frame = 0; turns.Count < 2 && frame < 500; frame++, Run("1"))
            if (enemy.localScale.x != facing)
            {
                facing = enemy.localScale.x;
                turns.Add(enemy.position.x);
            }
        Assert.InRange(turns[0], 18, 18.5);
        Assert.InRange(turns[1], 12, 12.7);
        // Console.Error is swapped for a StringWriter so that what is written while the player
        // drops from 2 above the enemy can be searched, then restored.
        TextWriter console = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        Player.position = enemy.position + new Vector3(0, 2, 0);
        Run("20");
        System.Console.SetError(console);
        Assert.Contains("child collided", log.ToString());
    }

    [Fact]
    public void ScenesFadeInAndOut()
    {
        Image fader = Find<SceneLoader>().fader;
        // The fader starts almost opaque and must be clear after 52 frames. After loading Level,
        // alpha is about half 25 frames on with no load yet, and the load happens within 26 more.
        Assert.True(fader.color.a > 0.9);
        Run("52");
        Assert.Equal(0, fader.color.a);
        int loads = Program.loads;
        Run("load Level");
        Run("25");
        Assert.InRange(fader.color.a, 0.45, 0.55);
        Assert.Equal(loads, Program.loads);
        Run("26");
        Assert.Equal(loads + 1, Program.loads);
    }

    [Fact]
    public void TextTypesItsMessagesInTurnThenHidesAndStartsOver()
    {
        GameObject taunt = Find<BossAI>().killYouText;
        TextMeshProUGUI field = taunt.GetComponent<TextMeshProUGUI>();
        taunt.SetActive(true);
        // Records each change of the text with its frame: the words must appear one at a time, the
        // text clears 55 frames after the last word, and the object hides. Reactivating it shows
        // the first word again on the next frame.
        List<(int frame, string text)> seen = new List<(int, string)>();
        for (int frame = 0; frame < 150; frame++, Run("1"))
            if (seen.Count == 0 || seen[^1].text != field.text)
                seen.Add((frame, field.text));
        Assert.Equal(new[] { "", "I ", "I will ", "I will kill ", "I will kill you ", "" }, seen.Select(s => s.text));
        Assert.Equal(55, seen[^1].frame - seen[^2].frame);
        Assert.False(taunt.activeSelf);
        taunt.SetActive(true);
        Run("1");
        Assert.Equal("I ", field.text);
    }
}
