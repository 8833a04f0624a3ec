// Plain stand-in for the engine's physics: axis-aligned boxes only, 2D raycasts and line casts,
// a 3D ray cast, 3D trigger entry, and 2D bodies that fall and stop against static boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        /// <summary>
        /// Rotation is ignored here, so the box stays axis-aligned, unlike Unity, whose bounds
        /// enclose the rotated box.
        /// </summary>
        public override Bounds bounds { get { return Box(transform, size, center); } }

        /// <summary>A box of that size and centre, scaled and moved with the transform.</summary>
        internal static Bounds Box(Transform t, Vector3 size, Vector3 center)
        {
            Vector3 s = t.lossyScale, box = Vector3.Scale(size, s);
            return new Bounds(t.position + Vector3.Scale(center, s), new Vector3(Math.Abs(box.x), Math.Abs(box.y), Math.Abs(box.z)));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center;

        public override Bounds bounds { get { return BoxCollider.Box(transform, size, center); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float fraction;

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Layer numbers of the names the game uses, as the project's tag settings hold them.</summary>
    public static class LayerMask
    {
        static string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
                                     "FLOOR_LAYER", "PAUSE_LAYER", "RESULTS_LAYER", "FREEMONEY_LAYER" };

        public static int NameToLayer(string name) { return Array.IndexOf(s_layers, name); }
    }

    public static class Physics
    {
        /// <summary>Nearest 3D box along the ray, within distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                Collider c = go.collider;
                if (c == null || !c.enabled || !go.activeInHierarchy)
                    continue;
                float t;
                if (Physics2D.Segment(ray.origin, ray.origin + ray.direction * distance, c.bounds, true, out t) && t < best)
                {
                    best = t;
                    hit.transform = go.transform;
                    hit.distance = t * distance;
                    hit.point = ray.origin + ray.direction * hit.distance;
                }
            }
            return hit.transform != null;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// The mask of -1 takes every layer, unlike Unity, whose default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, -1); }

        /// <summary>
        /// A zero direction is a point query. Of several boxes under the point, the one nearest the
        /// camera (lowest z) is hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = direction.magnitude;
            Vector2 end = length == 0f ? origin : origin + direction * (Math.Min(distance, 1e6f) / length);
            return Linecast(origin, end, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float bestT = float.MaxValue, bestZ = float.MaxValue;
            // Only BoxCollider2D shapes are tested here; Unity tests every kind of Collider2D.
            foreach (BoxCollider2D box in Boxes())
            {
                float t;
                if ((layerMask & (1 << box.gameObject.layer)) == 0 || !Segment(start, end, box.bounds, false, out t))
                    continue;
                float z = box.transform.position.z;
                if (t < bestT || (t == bestT && z < bestZ))
                {
                    bestT = t;
                    bestZ = z;
                    hit.collider = box;
                    hit.fraction = t;
                }
            }
            return hit;
        }

        static List<BoxCollider2D> Boxes()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in Engine.objects)
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && go.activeInHierarchy)
                    boxes.Add(box);
            }
            return boxes;
        }

        /// <summary>Slab test of the segment a-b against the box; t is the entry fraction.</summary>
        internal static bool Segment(Vector3 a, Vector3 b, Bounds box, bool useZ, out float t)
        {
            float t0 = 0f, t1 = 1f;
            Vector3 min = box.min, max = box.max, d = b - a;
            float[] p = { a.x, a.y, a.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < (useZ ? 3 : 2); i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (p[i] < lo[i] || p[i] > hi[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float u0 = (lo[i] - p[i]) / dd[i], u1 = (hi[i] - p[i]) / dd[i];
                t0 = Math.Max(t0, Math.Min(u0, u1));
                t1 = Math.Min(t1, Math.Max(u0, u1));
            }
            t = t0;
            return t0 <= t1;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            const float eps = 1e-4f;
            return a.min.x < b.max.x - eps && a.max.x > b.min.x + eps && a.min.y < b.max.y - eps && a.max.y > b.min.y + eps;
        }

        static bool HasBody(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.gameObject.rigidbody2D != null)
                    return true;
            return false;
        }

        /// <summary>
        /// Non-kinematic bodies fall and move by their velocity, first up or down, then sideways;
        /// a static, non-trigger box they run into stops them on that axis.
        /// </summary>
        internal static void Step(float dt)
        {
            List<BoxCollider2D> statics = Boxes().FindAll(b => !b.isTrigger && !HasBody(b.transform));
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody2D body = go.rigidbody2D;
                if (body == null || body.isKinematic || !go.activeInHierarchy)
                    continue;
                body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                BoxCollider2D own = go.GetComponent<BoxCollider2D>();
                for (int axis = 1; axis >= 0; axis--)
                {
                    float move = (axis == 0 ? body.velocity.x : body.velocity.y) * dt;
                    Vector3 pos = go.transform.position;
                    go.transform.position = axis == 0 ? new Vector3(pos.x + move, pos.y, pos.z) : new Vector3(pos.x, pos.y + move, pos.z);
                    if (own == null || move == 0f)
                        continue;
                    foreach (BoxCollider2D wall in statics)
                    {
                        Bounds me = own.bounds, other = wall.bounds;
                        if (!Overlap(me, other))
                            continue;
                        pos = go.transform.position;
                        if (axis == 0)
                        {
                            float shift = move > 0 ? other.min.x - me.max.x : other.max.x - me.min.x;
                            go.transform.position = new Vector3(pos.x + shift, pos.y, pos.z);
                            body.velocity = new Vector2(0, body.velocity.y);
                        }
                        else
                        {
                            float shift = move > 0 ? other.min.y - me.max.y : other.max.y - me.min.y;
                            go.transform.position = new Vector3(pos.x, pos.y + shift, pos.z);
                            body.velocity = new Vector2(body.velocity.x, 0);
                        }
                    }
                }
            }
            Triggers();
        }

        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>Sends OnTriggerEnter(other) to a trigger's scripts when another box starts to overlap it.</summary>
        static void Triggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (go.collider != null && go.collider.enabled && go.activeInHierarchy)
                    all.Add(go.collider);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider trigger in all)
                foreach (Collider other in all)
                {
                    if (!trigger.isTrigger || other == trigger || !Overlap(trigger.bounds, other.bounds))
                        continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, other);
                    now.Add(pair);
                    if (!s_touching.Contains(pair))
                        Engine.SendToObject(trigger.gameObject, "OnTriggerEnter", other);
                }
            s_touching = now;
        }
    }
}
