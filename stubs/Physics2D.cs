// Stand-in for the Unity engine: 2D physics over axis-aligned boxes, with gravity, a distance joint, rays, circles and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box at its GameObject's position; rotation and scale are not applied.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity's Collider2D is abstract and has no size. Here every collider is an axis-aligned
        /// box.
        /// </summary>
        public Vector2 size = new Vector2(1, 1), offset;
        public bool isTrigger;
        internal Vector2 center => (Vector2)transform.position + offset;
        internal Vector2 min => center - size * 0.5f;
        internal Vector2 max => center + size * 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
        public float distance;
    }

    /// <summary>
    /// There is no implicit bool conversion, unlike Unity's. A miss shows only as a null collider.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int mask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0).ToList();

        /// <summary>The nearest hit; a ray that starts inside a box hits it where it starts.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            direction = direction * (1 / direction.magnitude);
            RaycastHit2D hit = default;
            float nearest = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float near = 0, far = nearest;
                if (Clip(origin.x, direction.x, c.min.x, c.max.x, ref near, ref far) && Clip(origin.y, direction.y, c.min.y, c.max.y, ref near, ref far))
                {
                    nearest = near;
                    hit = new RaycastHit2D { collider = c, point = origin + direction * near };
                }
            }
            return hit;
        }

        static bool Clip(float from, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f)
                return from >= min && from <= max;
            float a = (min - from) / d, b = (max - from) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c => Vector2.Distance(point, new Vector2(Math.Clamp(point.x, c.min.x, c.max.x), Math.Clamp(point.y, c.min.y, c.max.y))) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        static Transform Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent is not null)
                t = t.parent;
            return t;
        }

        /// <summary>Gravity and velocity, the joint, pushing solid boxes apart, then the trigger and collision messages.</summary>
        internal static void Step()
        {
            List<Collider2D> all = Colliders(-1);
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Transform t = body.transform;
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
                t.position += (Vector3)(body.velocity * Time.deltaTime);
                DistanceJoint2D joint = body.GetComponent<DistanceJoint2D>();
                if (joint && joint.enabled && joint.connectedBody)
                {
                    // The joint's own anchor is the body's position. Each step puts the body
                    // exactly at distance from the connected anchor and removes the velocity along
                    // the rope.
                    Vector2 anchor = (Vector2)joint.connectedBody.transform.position + joint.connectedAnchor, away = (Vector2)t.position - anchor;
                    Vector2 along = away * (1 / Math.Max(away.magnitude, 1e-6f));
                    t.position = (Vector3)(anchor + along * joint.distance);
                    body.velocity -= along * (body.velocity.x * along.x + body.velocity.y * along.y);
                }
                Collider2D box = body.GetComponent<Collider2D>();
                if (box && box.enabled && !box.isTrigger)
                    foreach (Collider2D other in all.Where(o => !o.isTrigger && Root(o) != Root(box)))
                        PushOut(box, other, body);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
                foreach (Collider2D b in all)
                    if (a.id < b.id && Root(a) != Root(b) && Touch(a, b))
                        now.Add((a, b));
            foreach (var (a, b) in now.Except(contacts).ToList())
                Message(a, b, "Enter");
            // Solid pairs never get OnCollisionExit2D, and no Stay messages are sent. Unity sends
            // both.
            foreach (var (a, b) in contacts.Except(now).ToList())
                if (a.isTrigger || b.isTrigger)
                    Message(a, b, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void PushOut(Collider2D box, Collider2D other, Rigidbody2D body)
        {
            float dx = Math.Min(box.max.x - other.min.x, other.max.x - box.min.x);
            float dy = Math.Min(box.max.y - other.min.y, other.max.y - box.min.y);
            if (dx <= 0 || dy <= 0)
                return;
            if (dx < dy)
            {
                float side = box.center.x < other.center.x ? -1 : 1;
                body.transform.position += new Vector3(side * dx, 0, 0);
                if (body.velocity.x * side < 0)
                    body.velocity.x = 0;
            }
            else
            {
                float side = box.center.y < other.center.y ? -1 : 1;
                body.transform.position += new Vector3(0, side * dy, 0);
                if (body.velocity.y * side < 0)
                    body.velocity.y = 0;
            }
        }

        /// <summary>A trigger meets a box it overlaps; two solid boxes meet when they touch.</summary>
        static bool Touch(Collider2D a, Collider2D b)
        {
            float gapX = Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), gapY = Math.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            return a.isTrigger || b.isTrigger ? gapX < 0 && gapY < 0 : gapX <= 0.01f && gapY <= 0.01f;
        }

        static void Message(Collider2D a, Collider2D b, string change)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + change + "2D", b);
                Engine.Send(b.gameObject, "OnTrigger" + change + "2D", a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
            }
        }
    }
}
