// Stand-in for the Unity engine: plain 2D physics (gravity and velocity, axis-aligned box colliders, queries and trigger messages; no collision response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool fixedAngle;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        /// <summary>
        /// The position is ignored, so no torque results; Unity also turns the body when the point
        /// is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force, ForceMode2D.Force); }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { AddForce(force, mode); }

        internal void Move(float dt)
        {
            if (isKinematic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        protected virtual Vector2 Size { get { return Vector2.one; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = Size;
                return new Bounds(transform.position + Vector3.Scale(s, offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }

        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center { get { return offset; } set { offset = value; } }
        protected override Vector2 Size { get { return size; } }
    }

    /// <summary>
    /// With no size of its own, this collider gets the 1 by 1 box from Collider2D, scaled by the
    /// transform, whereas Unity uses the polygon's points.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public float fraction;
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0f, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0f, point.y - b.max.y));
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction.normalized, distance, layerMask).FirstOrDefault();
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results) { return LinecastNonAlloc(start, end, results, DefaultRaycastLayers); }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
        {
            Vector2 d = end - start;
            int n = 0;
            foreach (RaycastHit2D hit in Cast(start, d.normalized, d.magnitude, layerMask))
            {
                if (n == results.Length) break;
                results[n++] = hit;
            }
            return n;
        }

        // Hits along the ray, nearest first (slab test against each box).
        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 dir, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref tMin, ref tMax)) continue;
                if (!Slab(origin.y, dir.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + dir * tMin, distance = tMin, fraction = float.IsInfinity(distance) ? 0f : tMin / distance });
            }
            return hits.OrderBy(h => h.distance);
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        /// <summary>One fixed step: bodies move, then trigger enter and exit messages go to both sides.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Move(dt);

            Collider2D[] all = Colliders(AllLayers).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (!s_touching.Contains((a, b))) Notify(a, b, "OnTriggerEnter2D");
                }
            }
            // Only enter and exit messages are sent; Unity also sends OnTriggerStay2D each step
            // while a pair overlaps.
            foreach (var pair in s_touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (pair.Item1 && pair.Item2) Notify(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            // Messages go only to active and enabled behaviours here, whereas Unity also sends
            // trigger messages to disabled MonoBehaviours.
            foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) if (a.Live && m.isActiveAndEnabled) Messages.Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) if (b.Live && m.isActiveAndEnabled) Messages.Send(m, message, a);
        }
    }
}
