// Stand-in for the Unity engine: plain physics run in the fixed steps. A Rigidbody integrates its velocity (with
// gravity when useGravity); colliders are BoxColliders (transform.position + center, size * |localScale|, rotation
// ignored, touching counts). When two active colliders start to overlap: OnTriggerEnter(other) if either is a
// trigger, else OnCollisionEnter(collision), to the components of both GameObjects (colliders on one Rigidbody,
// on their objects or a parent, never meet; no Rigidbody is required otherwise). There is no collision
// response; instead y = 0 is the floor that stops a body with gravity from falling (the scenes put the ground
// there), so that knocked-up enemies and dropped items land; a body resting on it has ground friction (its x speed
// falls towards 0 by 0.6 g a second), so that a body nothing pushes stops, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Moves at once, unlike Unity, which applies the move in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        // mass 1: an impulse adds to the velocity
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics
    {
        const float Gravity = -9.81f;
        const float Friction = -0.6f * Gravity;

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            touching.Clear();
        }

        static bool Active(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && !c.go.InPrefab;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (!Active(rb))
                    continue;
                if (rb.useGravity && rb.position.y <= 0f && rb.velocity.y <= 0f)
                    rb.velocity.x = Mathf.MoveTowards(rb.velocity.x, 0f, Friction * dt);
                if (rb.useGravity)
                    rb.velocity.y += Gravity * dt;
                Vector3 p = rb.position + rb.velocity * dt;
                if (rb.useGravity && p.y < 0f)
                {
                    p.y = 0f;
                    if (rb.velocity.y < 0f)
                        rb.velocity.y = 0f;
                }
                rb.position = p;
            }

            List<Collider> live = colliders.FindAll(c => c.enabled && Active(c));
            int n = live.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] body = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                BoxCollider box = (BoxCollider)live[i];
                Transform t = box.transform;
                Vector3 s = t.localScale;
                Vector3 c = t.position + new Vector3(box.center.x * s.x, box.center.y * s.y, box.center.z * s.z);
                Vector3 h = new Vector3(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y), Math.Abs(box.size.z * s.z)) * 0.5f;
                min[i] = c - h;
                max[i] = c + h;
                body[i] = Body(live[i]);
            }
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y
                        || min[i].z > max[j].z || min[j].z > max[i].z)
                        continue;
                    if (body[i] is not null && ReferenceEquals(body[i], body[j]))
                        continue;
                    Collider a = live[i], b = live[j];
                    (int, int) key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key))
                        entered.Add((a, b));
                }
            // Separations send no OnTriggerExit or OnCollisionExit here, unlike Unity.
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else
                {
                    // This Collision holds only gameObject. Unity's also gives contacts and
                    // relative velocity.
                    Tell(a, "OnCollisionEnter", new Collision { gameObject = b.go });
                    Tell(b, "OnCollisionEnter", new Collision { gameObject = a.go });
                }
            }
        }

        // colliders on one Rigidbody (on their objects or a parent) move as one body and don't meet
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t is not null; t = t.parentTr)
                foreach (Component k in t.go.components)
                    if (k is Rigidbody rb && !rb.destroyed)
                        return rb;
            return null;
        }

        static void Tell(Collider receiver, string message, object arg)
        {
            if (Active(receiver))
                Engine.SendToObject(receiver.go, message, arg);
        }
    }
}
