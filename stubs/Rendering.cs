// Stand-in for the Unity engine: the camera, the renderers and the Animator, keeping what the scripts tell them so that the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stand-in: a fixed screen, in pixels.</summary>
    public static class Screen
    {
        public const int width = 800, height = 600;
    }

    /// <summary>Orthographic; Camera.main is the first active camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class LineRenderer : Behaviour
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the bools and the triggers set, for the host to show and clear.</summary>
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();

        /// <summary>Stand-in only: the animation events of the clip that each trigger plays, as (seconds, method, argument).</summary>
        public Dictionary<string, List<(float seconds, string method, object argument)>> events = new Dictionary<string, List<(float, string, object)>>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (events.TryGetValue(name, out var clip))
                foreach (var e in clip)
                    Engine.Start(this, Engine.Later(e.seconds, () => Engine.Send(gameObject, e.method, e.argument)));
        }
    }
}
