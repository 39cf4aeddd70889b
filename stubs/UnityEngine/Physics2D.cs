// Stand-in for the engine's plain 2D physics (UnityEngine): bodies moved by velocity, gravity and drag at
// the fixed step; circle and axis-aligned box colliders sized by the transform's scale; trigger and
// collision messages; the moving body bounces off what it hits; raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
        internal Vector2 center => transform.position;
        // The point of this shape's edge nearest to p, and whether p lies inside.
        internal abstract Vector2 Closest(Vector2 p, out bool inside);
        internal abstract bool Ray(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            Vector2 d = p - center;
            inside = d.magnitude <= worldRadius;
            return center + (d.magnitude > 0 ? d.normalized : Vector2.up) * worldRadius;
        }
        internal override bool Ray(Vector2 o, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 m = o - center;
            float b = Vector2.Dot(m, dir), c = Vector2.Dot(m, m) - worldRadius * worldRadius;
            distance = 0;
            normal = -dir;
            if (c <= 0) return true;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            distance = -b - (float)Math.Sqrt(disc);
            normal = (o + dir * distance - center).normalized;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 half => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
        internal override Vector2 Closest(Vector2 p, out bool inside)
        {
            Vector2 c = center, h = half;
            var q = new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
            inside = q.x == p.x && q.y == p.y;
            if (!inside) return q;
            // From inside, the nearest face.
            float left = p.x - (c.x - h.x), right = c.x + h.x - p.x, down = p.y - (c.y - h.y), up = c.y + h.y - p.y;
            float min = Math.Min(Math.Min(left, right), Math.Min(down, up));
            return min == left ? new Vector2(c.x - h.x, p.y) : min == right ? new Vector2(c.x + h.x, p.y) : min == down ? new Vector2(p.x, c.y - h.y) : new Vector2(p.x, c.y + h.y);
        }
        internal override bool Ray(Vector2 o, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 c = center, h = half;
            float tmin = 0, tmax = float.PositiveInfinity;
            normal = -dir;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? dir.x : dir.y, lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) { distance = 0; return false; } continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                var n = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); normal = n; }
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            return tmin <= tmax;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D, bool)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

        static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            foreach (var c in Colliders())
                if (c.Ray(origin, dir, out float d, out Vector2 n) && d <= distance && d < best.distance)
                    best = new RaycastHit2D { collider = c, distance = d, normal = n, point = origin + dir * d };
            return best;
        }

        // Overlap of a with b: the normal points from b towards a.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth, out Vector2 point)
        {
            normal = Vector2.zero; depth = 0; point = Vector2.zero;
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2 d = ba.center - bb.center, s = ba.half + bb.half;
                float ox = s.x - Math.Abs(d.x), oy = s.y - Math.Abs(d.y);
                if (ox <= 0 || oy <= 0) return false;
                normal = ox < oy ? new Vector2(Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y));
                depth = Math.Min(ox, oy);
                point = (ba.center + bb.center) / 2;
                return true;
            }
            if (a is BoxCollider2D) { bool hit = Overlap(b, a, out normal, out depth, out point); normal = -normal; return hit; }
            var circle = (CircleCollider2D)a;
            Vector2 q = b.Closest(circle.center, out bool inside), delta = circle.center - q;
            float r = circle.worldRadius, dist = delta.magnitude;
            if (!inside && dist >= r) return false;
            normal = inside ? -delta.normalized : delta.normalized;
            if (normal.magnitude == 0) normal = Vector2.up;
            depth = inside ? r + dist : r - dist;
            point = q;
            return true;
        }

        // As the engine does: contacts are found where the bodies stand at the start of the step, then they move.
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            var messages = new List<(GameObject, string, object)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ra == rb) continue;
                    if (!Overlap(a, b, out Vector2 n, out float depth, out Vector2 point)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    var key = (a, b, trigger);
                    now.Add(key);
                    bool entered = !contacts.Contains(key);
                    if (trigger)
                    {
                        string m = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        messages.Add((a.gameObject, m, b));
                        messages.Add((b.gameObject, m, a));
                        continue;
                    }
                    // The moving body is pushed out and bounces.
                    if (ra != null && !ra.isKinematic) Bounce(ra, n, depth);
                    else if (rb != null && !rb.isKinematic) Bounce(rb, -n, depth);
                    // Solid contacts only ever get OnCollisionEnter2D. Unity also sends
                    // OnCollisionStay2D on each step and OnCollisionExit2D when the colliders
                    // part; neither is sent by this stub.
                    if (entered)
                    {
                        messages.Add((a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point, normal = n } } }));
                        messages.Add((b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point, normal = -n } } }));
                    }
                }
            // Kinematic bodies are skipped, so their velocity never moves them. In Unity a
            // kinematic Rigidbody2D does move by its velocity and is only unaffected by gravity
            // and forces.
            foreach (var body in Engine.Live<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.velocity *= 1 / (1 + body.drag * dt);
                if (body.velocity.magnitude > 0) body.transform.position += (Vector3)(body.velocity * dt);
            }
            foreach (var (a, b, trigger) in contacts.Except(now).ToList())
                if (trigger && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    messages.Add((a.gameObject, "OnTriggerExit2D", b));
                    messages.Add((b.gameObject, "OnTriggerExit2D", a));
                }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (g, m, arg) in messages)
                if (!g.destroyed) Engine.Message(g, m, arg);
        }

        static void Bounce(Rigidbody2D body, Vector2 n, float depth)
        {
            body.transform.position += (Vector3)(n * (depth + 0.001f));
            float into = Vector2.Dot(body.velocity, n);
            // The whole inward part of the velocity is reflected, which is a fully elastic bounce.
            // In Unity a collider with no physics material has bounciness 0, so the body would not
            // rebound.
            if (into < 0) body.velocity -= 2 * into * n;
        }
    }
}
