/*
 * Builds the whole level in code, and runs again on each load of the scene "Level". Static blocks
 * and a grapple target come first, then the player, the boss, a patrolling enemy, the camera and
 * the fader. Each object is made through Place and given its box through Box. Inspector values are
 * set right after AddComponent, before the engine's next frame runs Awake and Start, so scripts
 * find them already set. Prefabs made by Prefab stay out of the scene; only their copies enter it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level as a Unity scene would hold it: the objects, each script of src/ placed once, and their inspector values.
/// </summary>
public static class Level
{
    /// <summary>
    /// Layer numbers serve both as GameObject.layer and as mask bit indexes: 1 &lt;&lt; 8 = 256
    /// selects ground, and 1 &lt;&lt; 9 = 512 selects the grapple target.
    /// </summary>
    public const int GroundLayer = 8, GrappleLayer = 9;
    /// <summary>
    /// Input matches keys by KeyCode.ToString(), so a host line such as "5 C" holds this key for
    /// five frames.
    /// </summary>
    public const KeyCode ChargeKey = KeyCode.C;

    public static void Build()
    {
        // Ground is centred at x 10 and is 40 wide, so it spans x -10..30 with its top at y 0. The
        // Wall spans x -4..-3 and y 0..6.
        Block("Ground", 10, -0.5f, 40, 1);
        Block("Wall", -3.5f, 3, 1, 6);
        // The Platform spans x 12..20 and y 3..4; the Crate sits on top of it at x 19..20.
        Block("Platform", 16, 3.5f, 8, 1);
        Block("Crate", 19.5f, 4.5f, 1, 1);
        GameObject target = Place("GrappleTarget", 3, 5);
        target.layer = GrappleLayer;
        Box(target, 1, 1);
        // Zero gravity scale keeps this body from falling, so the target stays at (3, 5).
        target.AddComponent<Rigidbody2D>().gravityScale = 0;

        GameObject player = Place("Player", 0, 0.5f);
        player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1);
        Collision collision = player.AddComponent<Collision>();
        collision.groundLayer = 1 << GroundLayer;
        // The offsets are half of the 1x1 box. With the player at (0, 0.5), the bottom probe is at
        // (0, 0) on the ground's top, so onGround holds. Only the 256 mask counts, so the target
        // and the enemy never do.
        collision.bottomOffset = new Vector2(0, -0.5f);
        collision.rightOffset = new Vector2(0.5f, 0);
        collision.leftOffset = new Vector2(-0.5f, 0);
        Animator animator = player.AddComponent<Animator>();
        MainControl control = player.AddComponent<MainControl>();
        // MainControl, CombatControl and Grapping all share this one Animator.
        control.m_animator = animator;
        control.canMove = true;
        control.slidePower = 2;
        PlayerTest health = player.AddComponent<PlayerTest>();
        health.speed = 6;
        health.maxHP = 3;
        CombatControl combat = player.AddComponent<CombatControl>();
        combat.m_animator = animator;
        // Place sets world positions, so this point ends up at local (0.8, 0.2) from the player at
        // (0, 0.5).
        combat.attackPoint = Place("AttackPoint", 0.8f, 0.7f, player.transform).transform;
        combat.bulletTrailN = Prefab<MoveTrailN>("TrailN", 0.6f).transform;
        combat.forceCTrail = Prefab<MoveTrailC>("TrailC", 0.6f).transform;
        combat.chargeForce = ChargeKey;
        Grapping hook = player.AddComponent<Grapping>();
        hook.m_animator = animator;
        hook.distance = 8;
        hook.mask = 1 << GrappleLayer;
        hook.line = player.AddComponent<LineRenderer>();
        player.AddComponent<DistanceJoint2D>();
        // World (0, 0) is local (0, -0.5), at the feet. The 0.8x0.1 trigger spans y -0.05..0.05
        // and overlaps the ground's top. It shares the player's root, so physics never pairs it
        // with the player's own box.
        GameObject sensor = Place("GroundSensor", 0, 0, player.transform);
        Box(sensor, 0.8f, 0.1f).isTrigger = true;
        sensor.AddComponent<GroundSensor>();

        GameObject boss = Place("Boss", 8, 1.5f);
        // The 2x3 box spans x 7..9 and y 0..3, resting on the ground. With no Rigidbody2D, physics
        // never moves it.
        Box(boss, 2, 3);
        BossAI ai = boss.AddComponent<BossAI>();
        ai._sr = boss.AddComponent<SpriteRenderer>();
        ai._anim = boss.AddComponent<Animator>();
        // The four corner points sit 1.5 to either side of the boss centre, 0.5 outside its box,
        // at heights 2.5 and 0.5.
        ai.upright = Place("UpRight", 9.5f, 2.5f, boss.transform).transform;
        ai.downright = Place("DownRight", 9.5f, 0.5f, boss.transform).transform;
        ai.upleft = Place("UpLeft", 6.5f, 2.5f, boss.transform).transform;
        ai.downleft = Place("DownLeft", 6.5f, 0.5f, boss.transform).transform;
        ai.rightSpray = Spray(boss.transform, 9.5f, 0);
        ai.leftSpray = Spray(boss.transform, 6.5f, 180);
        // The same Shockwave script serves both prefabs; only the speeds and box sizes differ.
        Shockwave wave = Prefab<Shockwave>("Shockwave", 0.5f);
        wave._maxSpeed = 4;
        wave._accSpeed = 8;
        ai._shockwave = wave.gameObject;
        Shockwave bullet = Prefab<Shockwave>("Bullet", 0.3f);
        bullet._maxSpeed = 6;
        bullet._accSpeed = 12;
        ai._bullet = bullet.gameObject;
        // Each taunt holds its messages in order and starts inactive.
        ai.dieText = Taunt("DieText", boss.transform, Say("You will die here", TextBehavior.SpeakType.WordByWord));
        ai.cantRunText = Taunt("CantRunText", boss.transform, Say("You <b>can't</b> run", TextBehavior.SpeakType.StrByStr));
        ai.killYouText = Taunt("KillYouText", boss.transform, Say("I will", TextBehavior.SpeakType.WordByWord), Say("kill you", TextBehavior.SpeakType.WordByWord));
        // Each clip lists its events as (point in the clip, method name, argument). SprayShot
        // passes 0, 1 and 2 in turn.
        var clips = ai._anim.events;
        clips["Smash"] = new() { (0.1f, "startAction", null), (0.5f, "ShootShockwave", null), (1, "endAction", null) };
        clips["Shoot"] = new() { (0.1f, "startAction", null), (0.4f, "ShootBulletUp", null), (0.6f, "ShootBulletDown", null), (1, "endAction", null) };
        clips["SprayShot"] = new() { (0.1f, "startAction", null), (0.3f, "spray", 0), (0.4f, "spray", 1), (0.5f, "spray", 2), (1, "endAction", null) };

        GameObject enemy = Place("Enemy", 14, 4.5f);
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, 1, 1);
        EnemyBehaviour patrol = enemy.AddComponent<EnemyBehaviour>();
        patrol.speed = 2;
        patrol.distance = 1;
        // The point is 0.1 past the enemy's right edge (14.5) and 0.1 above its bottom (4). The
        // enemy itself stands on the platform's top at y 4.
        patrol.GroudDetection = Place("GroudDetection", 14.6f, 4.1f, enemy.transform).transform;
        GameObject head = Place("Head", 14, 5.2f, enemy.transform);
        // The head spans y 5.0..5.4, touching the enemy's top. Sharing a root keeps physics from
        // pushing the two apart.
        Box(head, 0.8f, 0.4f);
        head.AddComponent<ChildCollider>();

        GameObject view = Place("Camera", 0, 1);
        // Place leaves z at 0; the camera is then moved back to z -10.
        view.transform.position = new Vector3(0, 1, -10);
        view.AddComponent<Camera>();
        // The camera follows the PlayerTest component, not MainControl.
        view.AddComponent<FollowCamera>().player = health;
        GameObject fader = Place("Fader", 0, 0);
        fader.AddComponent<SceneLoader>().fader = fader.AddComponent<Image>();
    }

    static GameObject Place(string name, float x, float y, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        // The parent is set before the position, so x and y are world coordinates even for
        // children.
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static Collider2D Box(GameObject g, float width, float height)
    {
        // The collider is returned so that callers can mark it as a trigger.
        Collider2D box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static void Block(string name, float x, float y, float width, float height)
    {
        // Blocks get no Rigidbody2D, so they are solid but never move.
        GameObject g = Place(name, x, y);
        g.layer = GroundLayer;
        Box(g, width, height);
    }

    /// <summary>A prefab with a square trigger box: only Instantiate's copies enter the scene.</summary>
    static T Prefab<T>(string name, float size) where T : MonoBehaviour, new()
    {
        GameObject g = new GameObject(name).AsPrefab();
        Box(g, size, size).isTrigger = true;
        // Callers set fields on the returned script, and Instantiate copies those values into each
        // copy.
        return g.AddComponent<T>();
    }

    /// <summary>Three spray points turned about z around the given angle: 180 flies left.</summary>
    static List<Transform> Spray(Transform boss, float x, float degrees)
    {
        List<Transform> points = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            Transform point = Place("Spray", x, 2, boss).transform;
            // For i = 0, 1, 2 the turn is degrees -20, +0, +20: the right spray aims at -20, 0 and
            // 20, and the left one at 160, 180 and 200.
            point.rotation = Quaternion.Euler(0, 0, degrees + 20 * (i - 1));
            points.Add(point);
        }
        return points;
    }

    static GameObject Taunt(string name, Transform boss, params messageFormat[] messages)
    {
        // (8, 4) is just above the boss's top at y 3.
        GameObject g = Place(name, 8, 4, boss);
        TextBehavior text = g.AddComponent<TextBehavior>();
        text._messageField = g.AddComponent<TextMeshProUGUI>();
        text._messageList = new List<messageFormat>(messages);
        // The text is inactive, so its TextBehavior is not woken until something activates it.
        g.SetActive(false);
        return g;
    }

    static messageFormat Say(string message, TextBehavior.SpeakType type) =>
        new messageFormat { message = message, stype = type, worddelay = 0.1f };
}
