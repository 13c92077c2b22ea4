// Stand-in for Unity's physics: a Rigidbody moved by force and drag each fixed step, colliders taken
// as boxes, trigger enter and exit and collision enter sent to both objects. A solid contact stops
// the moving body; there is no other response and no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        // The box, in the object's own space; the host sets it.
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Live { get { return Engine.Live(this); } }

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = WorldCenter() - other.WorldCenter();
            Vector3 reach = Extents() + other.Extents();
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }

        Vector3 WorldCenter() { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center); }

        /// <summary>
        /// Half the size of the world-aligned box around the turned box.
        /// </summary>
        Vector3 Extents()
        {
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Vector3 x = transform.rotation * new Vector3(half.x, 0, 0);
            Vector3 y = transform.rotation * new Vector3(0, half.y, 0);
            Vector3 z = transform.rotation * new Vector3(0, 0, half.z);
            return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Collision
    {
        /// <summary>
        /// Only the other object is given here; Unity's Collision also carries contact points,
        /// impulse and relative velocity.
        /// </summary>
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public float drag;

        public void AddForce(Vector3 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
    }

    public static class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
            ignored.Add(new KeyValuePair<Collider, Collider>(collider2, collider1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Moves every rigidbody, then tests its colliders against all others.
        /// </summary>
        internal static void Step()
        {
            touching.RemoveWhere(pair => !pair.Key.Live || !pair.Value.Live);
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                // Only velocity and drag move the body: angularVelocity is stored but never
                // applied, so a body never turns as a Unity rigidbody would.
                body.velocity = body.velocity * Mathf.Clamp01(1f - body.drag * Time.fixedDeltaTime);
                body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
                foreach (Collider own in body.gameObject.GetComponents<Collider>())
                {
                    foreach (Collider other in colliders)
                    {
                        // The pair is ordered, so when both objects have rigidbodies each one's
                        // pass makes its own pair, and each enter or exit message reaches each
                        // object twice, where Unity reports such a contact once.
                        KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own, other);
                        if (!own.Live || !other.Live || other.gameObject == body.gameObject || ignored.Contains(pair))
                        {
                            continue;
                        }
                        bool trigger = own.isTrigger || other.isTrigger;
                        bool overlaps = own.Overlaps(other);
                        if (overlaps && touching.Add(pair))
                        {
                            if (trigger)
                            {
                                Both(own, other, "OnTriggerEnter", own, other);
                            }
                            else
                            {
                                body.velocity = Vector3.zero;
                                Both(own, other, "OnCollisionEnter", new Collision { gameObject = own.gameObject }, new Collision { gameObject = other.gameObject });
                            }
                        }
                        else if (!overlaps && touching.Remove(pair) && trigger)
                        {
                            Both(own, other, "OnTriggerExit", own, other);
                        }
                    }
                }
            }
        }

        static void Both(Collider own, Collider other, string message, object toOther, object toOwn)
        {
            own.gameObject.SendMessage(message, toOwn);
            other.gameObject.SendMessage(message, toOther);
        }
    }
}
