using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's level anew and plays input lines through the example's own host.</summary>
public abstract class LevelTest
{
    protected LevelTest()
    {
        Program.Open();
        Run("1");
    }

    protected static void Run(string line) => Program.Play(line);
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static Transform Player => Find<MainControl>().transform;
    protected static Vector2 Velocity => Find<MainControl>().GetComponent<Rigidbody2D>().velocity;

    /// <summary>The mouse over a point of the world, from where the camera is now.</summary>
    protected static string Aim(Vector3 world)
    {
        Camera view = Camera.main;
        float unit = Screen.height / (2 * view.orthographicSize);
        Vector3 from = view.transform.position;
        return $"mouse={(int)(Screen.width / 2 + (world.x - from.x) * unit)},{(int)(Screen.height / 2 + (world.y - from.y) * unit)}";
    }
}
