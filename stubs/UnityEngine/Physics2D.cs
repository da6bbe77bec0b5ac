// Plain stand-in for the Unity engine (see Engine.cs): 2D physics only as far as the game needs it.
// A Rigidbody2D moves by its velocity and the forces on it (no gravity, no rotation); circle colliders
// on its object or its children touch; colliders of different bodies don't overlap, and when two start
// to touch, each side's scripts get OnCollisionEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        /// <summary>Linear damping.</summary>
        public float drag;
        Vector2 force;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>Without rotation, a force at a point moves the body as a force at its centre.</summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(f, mode);

        internal void integrate(float dt)
        {
            velocity += force / mass * dt;
            velocity *= 1f / (1f + drag * dt);
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 center => transform.position + Vector3.Scale(transform.lossyScale, offset);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }

    /// <summary>A wall: it touches circles only.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        /// <summary>Colliders this close count as touching, so a contact held by a push is not entered anew each step.</summary>
        const float ContactOffset = 0.02f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var objects = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var rb in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r)) rb.integrate(dt);
            var colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !contact(a, b, out Vector2 n, out float overlap, out Vector2 point)) continue;
                    now.Add((a, b));
                    if (overlap > 0f) separate(ra, rb, n, overlap);
                    if (touching.Contains((a, b))) continue;
                    send(a, b, point, -n);
                    send(b, a, point, n);
                }
            touching = now;
        }

        /// <summary>Whether a and b touch; n points from a to b, point lies midway in the overlap.</summary>
        static bool contact(Collider2D a, Collider2D b, out Vector2 n, out float overlap, out Vector2 point)
        {
            n = point = Vector2.zero;
            overlap = 0f;
            if (!(a is CircleCollider2D ca))
            {
                if (!(b is CircleCollider2D) || !contact(b, a, out n, out overlap, out point)) return false;
                n = -n;
                return true;
            }
            Vector2 closest = b.center;
            if (b is BoxCollider2D box)
            {
                Vector2 half = Vector3.Scale(box.transform.lossyScale, box.size) / 2f;
                closest = new Vector2(Mathf.Clamp(ca.center.x, b.center.x - Mathf.Abs(half.x), b.center.x + Mathf.Abs(half.x)),
                    Mathf.Clamp(ca.center.y, b.center.y - Mathf.Abs(half.y), b.center.y + Mathf.Abs(half.y)));
            }
            float reach = ca.worldRadius + (b is CircleCollider2D cb ? cb.worldRadius : 0f);
            Vector2 d = closest - ca.center;
            float dist = d.magnitude;
            if (dist >= reach + ContactOffset) return false;
            n = dist > 1e-5f ? d / dist : new Vector2(1, 0);
            overlap = reach - dist;
            point = ca.center + n * (ca.worldRadius - Mathf.Max(0f, overlap) / 2f);
            return true;
        }

        /// <summary>Solid bodies: the overlap is pushed out and the bodies no longer close in along n
        /// (a plastic contact; a body-less collider is immovable).</summary>
        static void separate(Rigidbody2D ra, Rigidbody2D rb, Vector2 n, float overlap)
        {
            float wa = ra ? 1f / ra.mass : 0f, wb = rb ? 1f / rb.mass : 0f;
            float approach = Vector2.Dot((ra ? ra.velocity : Vector2.zero) - (rb ? rb.velocity : Vector2.zero), n);
            if (ra) { ra.position -= n * (overlap * wa / (wa + wb)); if (approach > 0f) ra.velocity -= n * (approach * wa / (wa + wb)); }
            if (rb) { rb.position += n * (overlap * wb / (wa + wb)); if (approach > 0f) rb.velocity += n * (approach * wb / (wa + wb)); }
        }

        static void send(Collider2D own, Collider2D other, Vector2 point, Vector2 normal)
        {
            if (!own) return;
            var collision = new Collision2D { collider = other, otherCollider = own, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
            foreach (var mb in own.gameObject.components.OfType<MonoBehaviour>().Where(m => m.isOn).ToList())
                Engine.Send(mb, "OnCollisionEnter2D", collision);
        }
    }
}
