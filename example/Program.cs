using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part, as a Unity scene and player would play it: loads the level, holds the input that each line of
/// standard input names for that line's frames, and prints after each line what the screen shows.
/// </summary>
public static class Program
{
    /// <summary>How many times the level has been loaded.</summary>
    public static int loads;

    public static void Main()
    {
        Open();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
            if (Play(line))
                Console.WriteLine(Screen());
    }

    /// <summary>Registers the scene "Level" and loads it, with nothing held.</summary>
    public static void Open()
    {
        SceneManager.Register("Level", () => { loads++; Level.Build(); });
        SceneManager.LoadScene("Level");
        Input.held.Clear();
        Engine.Frame();
    }

    /// <summary>
    /// "N names...": N frames holding the keys and buttons named, Horizontal=v, Vertical=v and mouse=x,y (pixels);
    /// "load NAME" fades to that scene as a menu button would. False for a comment or a blank line.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return false;
        if (words[0] == "load")
        {
            UnityEngine.Object.FindObjectOfType<SceneLoader>().LoadScene(words[1]);
            return true;
        }
        Input.held.Clear();
        Input.axes.Clear();
        foreach (string word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            if (pair.Length == 1)
                Input.held.Add(word);
            else if (pair[0] == "mouse")
            {
                string[] xy = pair[1].Split(',');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            }
            else
                Input.axes[pair[0]] = float.Parse(pair[1]);
        }
        for (int i = int.Parse(words[0]); i > 0; i--)
            Engine.Frame();
        return true;
    }

    /// <summary>One line of what a player would see; the Animators' triggers are shown once.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder($"t={Time.time:0.00}");
        MainControl player = UnityEngine.Object.FindObjectOfType<MainControl>();
        if (player)
        {
            s.Append($" | player {(Vector2)player.transform.position} v{player.GetComponent<Rigidbody2D>().velocity}{Shown(player.m_animator)}");
            LineRenderer rope = player.GetComponent<LineRenderer>();
            if (rope.enabled)
                s.Append($" rope {(Vector2)rope.GetPosition(0)}-{(Vector2)rope.GetPosition(1)}");
        }
        BossAI boss = UnityEngine.Object.FindObjectOfType<BossAI>();
        if (boss)
            s.Append($" | boss faces {(boss._sr.flipX ? "right" : "left")}{Shown(boss._anim)}");
        foreach (MonoBehaviour shot in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is Shockwave || m is MoveTrailN || m is MoveTrailC))
            s.Append($" | {shot.name} {(Vector2)shot.transform.position}");
        EnemyBehaviour enemy = UnityEngine.Object.FindObjectOfType<EnemyBehaviour>();
        if (enemy)
            s.Append($" | enemy {(Vector2)enemy.transform.position} faces {(enemy.transform.localScale.x < 0 ? "left" : "right")}");
        if (Camera.main)
            s.Append($" | camera {Camera.main.transform.position}");
        foreach (TextBehavior text in UnityEngine.Object.FindObjectsOfType<TextBehavior>())
            s.Append($" | {text.name} \"{text._messageField.text}\"");
        SceneLoader loader = UnityEngine.Object.FindObjectOfType<SceneLoader>();
        if (loader)
            s.Append($" | fader {loader.fader.color.a:0.00}");
        return s.Append($" | scene {SceneManager.GetActiveScene().name} #{loads}").ToString();
    }

    static string Shown(Animator animator)
    {
        string shown = string.Concat(animator.bools.Where(b => b.Value).Select(b => " " + b.Key)) + string.Concat(animator.triggers.Select(t => " !" + t));
        animator.triggers.Clear();
        return shown;
    }
}
